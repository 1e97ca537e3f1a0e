/*
 * Summarises how far the user has got in setting options for products that have an options UI.
 * ComputeStatus counts those products, builds a status sentence, and decides whether the wizard's
 * Next button may be enabled. ComputeStatus writes the three properties and returns the same
 * instance, so callers can construct and compute in one expression.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Diag.Collect.Win.Ui.Wizards.Scan.SelectProduct
{
    class OptionsStatus
    {
        public bool IsBackgroundInitDone { get; private set; }
        public string Status { get; private set; }
        public bool IsNextButtonEnabled { get; private set; }
        
        private IEnumerable<TreeProdComponent> _treeProdComponents;

        internal OptionsStatus(IEnumerable<TreeProdComponent> treeProdComponents)
        {
            _treeProdComponents = treeProdComponents;
        }
        /// <summary>
        /// A null collection counts as nothing to configure. The status is then empty and Next is
        /// enabled.
        /// </summary>
        internal OptionsStatus ComputeStatus()
        {
            if (_treeProdComponents == null)
            {
                IsBackgroundInitDone = true;
                Status = string.Empty;
                IsNextButtonEnabled = true;
                return this;
            }

            IsBackgroundInitDone = true;
            int numProductOptions = 0;
            int numProductOptionsSet = 0;

            // Only products whose HasOptionUi is true are counted. Any OptionState other than
            // NotSet counts as set.
            foreach (var comp in _treeProdComponents.Where(p => p.Product.HasOptionUi))
            {
                numProductOptions++;
                if( comp.Product.OptionState != Diag.Product.OptionStateType.NotSet )
                    numProductOptionsSet++;
            }

            // If none of the products has an options UI, there is nothing to report. This matches
            // the null case: empty status, Next enabled.
            if (IsBackgroundInitDone && numProductOptions == 0)
            {
                Status = string.Empty;
                IsNextButtonEnabled = true;
                return this;
            }
            var sb = new StringBuilder();
            if (!IsBackgroundInitDone)
                sb.Append("Waiting for background product initialization.");
            if (numProductOptions > 0)
            {
                if (numProductOptions == numProductOptionsSet)
                {
                    sb.AppendDelimited("All options have been set.", " ");
                }
                else
                {
                    // Example: with 3 option products and 1 set, the status is "Some options have
                    // been set". With 0 of 3 set, it is "No options have been set".
                    sb.AppendDelimited(numProductOptionsSet == 0 ? "No options have been set" : "Some options have been set", " ");
                }
            }

            Status = sb.ToString();
            // Next stays disabled until every counted option is set. For example, 2 of 2 enables
            // it, while 1 of 2 keeps it disabled.
            IsNextButtonEnabled = IsBackgroundInitDone && numProductOptions == numProductOptionsSet;
            return this;
        }
    }
}
