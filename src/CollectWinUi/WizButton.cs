/*
 * Models one wizard navigation button whose label, enabled, default and visible flags and command
 * are reactive properties, and lets callers snapshot each button in a list and later put those
 * values back. A button's SaveState must run before its RestoreState, since restore reads the
 * saved copy.
 */
using ReactiveUI;
using System.Windows.Input;
using ReactiveUI.Fody.Helpers;
using DynamicData;


namespace Diag.Collect.Win.Ui
{
	namespace Wizards
	{
		public class WizButton : ReactiveObject
		{
			//
			// Button purpose
			//
			public enum ButtonName
			{
				Back = 0
			,	Next = 1
			,	Cancel = 2
			,	Finish = 3
			}
			public ButtonName Name { get; set; }

			// Status and overrides

			[Reactive] public string Label { get; set; }

			[Reactive] public bool IsEnabled { get; set; }

			[Reactive] public bool IsDefault { get; set; }

			[Reactive] public bool IsVisible { get; set; }

			[Reactive] public ICommand Command { get; set; }

			public static void SaveState(SourceList<WizButton> buttons)
			{
				foreach (var btn in buttons.Items)
				{
					btn.SaveState();
				}
			}
			public void SaveState()
			{
				// Clone copies the values into a separate object, so later changes to this button
				// leave the snapshot as it was; saving again replaces it.
				_savedCopy = this.Clone();
			}
			public static void RestoreState(SourceList<WizButton> buttons)
			{
				foreach (var btn in buttons.Items)
				{
					btn.RestoreState();
				}
			}
			public void RestoreState()
			{
				// Each assignment goes through the property setter, so the reactive properties
				// raise change notifications as they are restored.
				this.Name = _savedCopy.Name;
				this.Command = _savedCopy.Command;
				this.IsDefault = _savedCopy.IsDefault;
				this.IsEnabled = _savedCopy.IsEnabled;
				this.IsVisible = _savedCopy.IsVisible;
				this.Label = _savedCopy.Label;
			}

			#region PRIVATE AREA

			// A place to save state.
			//
			WizButton _savedCopy;

			/// <summary>
			/// Parameterless constructor used only by Clone.
			/// </summary>
			WizButton() { }

			public WizButton(ButtonName name, string label)
			{
				this.Name = name;
				this.Label = label;
				// New buttons start hidden but enabled, while IsDefault stays false and Command
				// null.
				this.IsVisible = false;
				this.IsEnabled = true;
			}

			WizButton Clone()
			{
				var clone = new WizButton(){
					Name = this.Name
				,	Command = this.Command
				,	IsDefault = this.IsDefault
				,	IsEnabled = this.IsEnabled
				,	IsVisible = this.IsVisible
				,	Label = this.Label};
				return clone;
			}

			#endregion PRIVATE AREA
		}
	}
}
