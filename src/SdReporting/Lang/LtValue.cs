/*
 * Immutable pairing of an id with a value, both fixed at construction.
 */
namespace Diag.Lang
{
    public class LtValue
    {
        public LtValue(string id, object value)
        {
            Id = id;
            Value = value;
        }

        public string Id { get; }
        public object Value { get; }
    }
}
