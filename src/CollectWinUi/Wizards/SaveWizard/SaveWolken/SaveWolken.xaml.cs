using ReactiveUI;

namespace Diag.Collect.Win.Ui.Wizards.SaveWizard.SaveWolken
{
    /// <summary>
    /// Interaction logic for SaveWolken.xaml
    /// </summary>
    public partial class SaveWolken : ReactiveUserControl<SaveWolkenVm>
    {
        /// <summary>
        /// The view has no bindings; the step carries only its title.
        /// </summary>
        public SaveWolken()
        {
            InitializeComponent();
        }
    }
}
