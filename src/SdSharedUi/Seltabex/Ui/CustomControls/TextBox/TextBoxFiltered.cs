/*
 * Base text box that keeps only text its subclass's Allowed approves, and mirrors that text into a
 * two-way bindable Value property. Typed input that fails Allowed is blocked before it arrives.
 * Other changes are checked in OnTextChanged and reverted to Value if rejected. The _busy flag
 * stops Text and Value from re-entering each other while one is copied into the other.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Seltabex.Ui.CustomControls.TextBox
{
    public abstract class TextBoxFiltered : System.Windows.Controls.TextBox
    {
		
		public string Value
		{
			get { return GetValue(ValueProperty) as string; }
			set { SetValue(ValueProperty, value); }
		}

		public static readonly DependencyProperty ValueProperty =
			DependencyProperty.Register(
			"Value",
			typeof(string),
			typeof(TextBoxFiltered),
			new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, ValueProperty_PropertyChanged));

		private bool _busy;


		#region Event handlers

		private static void ValueProperty_PropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			TextBoxFiltered textBoxFiltered = obj as TextBoxFiltered;
			if (textBoxFiltered != null && !textBoxFiltered._busy)
			{
				textBoxFiltered._busy = true;
				textBoxFiltered.Text = textBoxFiltered.Value;
				textBoxFiltered._busy = false;
			}
		}

		protected override void OnTextChanged(TextChangedEventArgs e)
		{
			if (!_busy)
			{
				if (Allowed(Text))
				{
					_busy = true;
					Value = Text;
					_busy = false;
					base.OnTextChanged(e);
				}
				else
				{
					// Setting Text re-enters OnTextChanged with _busy set, which only raises the
					// base event for the restored text.
					_busy = true;
					Text = Value;
					_busy = false;
				}
			}
			else
			{
				base.OnTextChanged(e);
			}
		}

		protected override void OnPreviewTextInput(TextCompositionEventArgs e)
		{
			if (!Allowed(e.Text))
			{
				e.Handled = true;
			}
		}

		#endregion


		#region Virtual and helper methods

		protected abstract bool Allowed(string s);

		/// <summary>
		/// Without a binding, the property is set directly. Otherwise the binding path is walked by
		/// reflection and the value is written to the source property. For the path "A.B", the
		/// first pass finds property A on the data item, the second moves to that A value and finds
		/// B, and the value is then written to B.
		/// </summary>
		protected void SetCurrentValue(DependencyProperty property, object value)
		{
			BindingExpression b = GetBindingExpression(property);
			if (b == null)
			{
				SetValue(property, value);
				return;
			}

			string path = b.ParentBinding.Path.Path;
			object dataItem = b.DataItem;
			PropertyInfo propertyInfo = null;

			while (dataItem != null && !path.IsNullOrEmpty())
			{
				if (propertyInfo != null)
					dataItem = propertyInfo.GetValue(dataItem, null);
				string propertyName = path.BisectAt('.', false, out path);
				if (dataItem != null)
					propertyInfo = dataItem.GetType().GetProperty(propertyName);
			}
			if (propertyInfo != null && dataItem != null)
				propertyInfo.SetValue(dataItem, value, null);
		}

		#endregion
	}
}
