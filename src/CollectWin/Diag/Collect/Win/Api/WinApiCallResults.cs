/*
 * Records the return values of Win32 API calls in call order and summarizes them. Entries are
 * name/value pairs in a list, so the same function may appear more than once, and Success and
 * ToString both read the whole list.
 */
using System.Text;
using System.Collections.Generic;

namespace Diag.Collect.Win.Api
{
    public class WinApiCallResults
    {
        private List<KeyValuePair<string, int>> _callResults;

        public WinApiCallResults()
        {
            _callResults = new List<KeyValuePair<string, int>>();
        }

        /// <summary>
        /// Returns the live list, so changes made through it show up in Success and ToString.
        /// </summary>
        public ICollection<KeyValuePair<string, int>> CallResults
        {
            get
            {
                return _callResults;
            }
        }

        public bool Success
        {
            get
            {
                // True only when at least one call was recorded and every value is zero:
                // [("Open",0),("Read",5)] gives false, and so does an empty list.
                if (_callResults.Count == 0)
                {
                    return false;
                }

                foreach (var r in _callResults)
                {
                    if (r.Value != 0)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public void AddResult(string apiFunctionName, int returnValue)
        {
            _callResults.Add(
                new KeyValuePair<string,int>(apiFunctionName, returnValue));
        }

        public override string ToString()
        {
            if (_callResults.Count == 0)
            {
                return "No Win32 API calls have been recorded.";
            }

            StringBuilder builder = new StringBuilder();
            // One line per recorded call, in the order the calls were added.
            foreach (var r in _callResults)
            {
                builder.AppendLine(
                    string.Format("Win32 Function Name: {0}, Return Value: {1}",
                    r.Key, r.Value));
            }

            return builder.ToString();
        }
    }
}
