/*
 * Attribute holding one description text per property, inherited by overriding properties.
 */
using System;

namespace Seltabex.Database
{
	[AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
	public sealed class Description : Attribute
	{
		public string Value { get; set; }

		public Description(string value)
		{
			Value = value;
		}
	}
}
