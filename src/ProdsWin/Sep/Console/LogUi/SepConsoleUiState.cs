/*
 * Holds the console component's logging UI state around a single ETW trace setting, whose
 * replacement raises change notifications. Whether logging is enabled and the text summary both
 * depend on that trace alone. Clone carries over the titles and a cloned trace.
 */
using System;
using Diag;
using Diag.Collect.Dbs;
using Diag.Collect.LogProd;
using Diag.Collect.Products.Win.Sep.Console.Collect;
using Diag.Collect.Win.Ui;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using ProductName = Diag.ProductName;
using FamilyName = Diag.FamilyName;
using Diag.Collect.Scripts;
using Diag.Database.Models.DalreLin;
using Diag.Collect.Win.Lib;

namespace Diag.Collect.Products.Win.Sep.Console.LogUi
{
	public class SepConsoleUiState : LoggingUiState
	{
		[Reactive]
		public EtwTrace EtwTrace
		{
			get => _etwTrace;
			set => this.RaiseAndSetIfChanged(ref _etwTrace, value);
		}
		EtwTrace _etwTrace;

		public override bool IsLoggingEnabled => CheckIfLogging();
		public override string LoggingUiAsStr => GetAsString();

		public SepConsoleUiState Clone() => new SepConsoleUiState
		{
			ComponentTitle = ComponentTitle,
			ComponentShortname = ComponentShortname,
			EtwTrace = EtwTrace.Clone()
		};

		/// <summary>
		/// Returns this so the call can be chained after construction; userData is not used.
		/// </summary>
		public SepConsoleUiState InitForUi(string componentTitle, string componentShortname, UserData userData)
		{
			ComponentTitle = componentTitle;
			ComponentShortname = componentShortname;
			return this;
		}

		public void SetDefault()
		{
		}

		public void SetDisabled()
		{
		}


		public void SetWppOnly()
		{
		}

		/// <summary>
		/// EtwTrace must be set before this is read, since a null trace throws here.
		/// </summary>
		private bool CheckIfLogging() =>
			EtwTrace.Type != EtwTrace.TraceType.Disabled;

		private string GetAsString()
		{
			// Starts from the base class's builder and appends the trace text as one line.
			var sb = CreateStringBuilder();

			sb.AppendLine(EtwTrace.LogUiAsStr);

			return sb.ToString();
		}
	}
}
