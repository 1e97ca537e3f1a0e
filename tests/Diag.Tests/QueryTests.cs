/*
 * Checks that LegacyWhereRql.Translate turns a lambda written as text into query text with
 * positional $n placeholders plus a matching value list, and that it throws LegacyWhereException
 * on input it rejects.
 */
using Diag.Database;
using Seltabex.Database;
using Xunit;

namespace Diag.Tests
{
    public class QueryTests
    {
        // The legacy "Where" lambdas of the reports become Realm queries with their values as arguments.
        [Fact]
        public void LegacyWhereTranslatesToRqlWithArguments()
        {
            var rql = LegacyWhereRql.Translate("p => p.Name == \"a b\" && (p.Port != 80 || p.IsEnabled)");

            Assert.Equal("Name == $0 AND (Port != $1 OR IsEnabled == true)", rql.Text);
            // The literal 80 comes back boxed as a long, so the expected array holds 80L; a boxed
            // int 80 would not compare equal.
            Assert.Equal(new object[] { "a b", 80L }, rql.Values);
        }

        [Theory]
        [InlineData("p => q.Name == 1")]
        [InlineData("p => p.Name > 1")]
        [InlineData("p => p.Name == 1", "Other")]
        public void LegacyWhereRejectsWhatItCannotTranslate(string where, string allowed = null)
        {
            Assert.Throws<LegacyWhereException>(() =>
                LegacyWhereRql.Translate(where, allowed == null ? null : new[] { allowed }));
        }
    }
}
