/*
 * Code-behind for a user control whose constructor only loads its XAML-defined content through
 * InitializeComponent and builds nothing else in code.
 */
namespace ObroRo.CodeStat.UI.Controls.CaseView.DataEntry.Views {
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Controls;

    public partial class ResponseHospitalDataEntryView : UserControl {
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public ResponseHospitalDataEntryView() {
            InitializeComponent();
        }
    }
}
