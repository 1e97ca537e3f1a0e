/*
 * Declares a public class with no members or behavior of its own.
 */
namespace Diag.Document {
    public class Result {
    }
}
