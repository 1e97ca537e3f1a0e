/*
 * Holds one string constant, EoWebBrowser, in a class with default internal access and no other
 * members.
 */
using System.Windows.Controls;
using Brushes = System.Windows.Media.Brushes;
using TextAlignment = System.Windows.TextAlignment;

namespace Seltabex.Ui.Lib {
	// ReSharper disable once InconsistentNaming
	class ThirdPartyLicense {
		/// <summary>
		/// Kept verbatim as a single literal; any edit changes the value every reader of the
		/// constant receives.
		/// </summary>
		public const string EoWebBrowser = "QBC9dabw+g7kp+rp9umMQ5ekscu7muPwACK9RoGkscufWZeksefgndukBSTvnrSm1vqtfN/2ABjkW5f69h3youbyzs2xaqW0s8uud4SOscufWbOz8hfrqO7CnrWfWZekzRrxndz22hnlqJfo8h/kdpm6wN6vaKm0w9yhWer58/D3qeD29h7ArbSmx9qyaaa2wd2xW5f69h3youbyzs2xapmkwOmMQ5ekscu7rODr/wzzrunpz/vKsaaz1u+uncO8BB/qqtmz0vaqpcjBzueurODr/wzzrunpz7iJdabw+g7kp+rpz7iJdePt9BDtrNzCnrWfWZekzRfonNzyBBDInbXH4d24bqm5x92ybqvAwBfonNzyBBDInbWRm8ufWZfA/RTinuX39g==";

	}
}
