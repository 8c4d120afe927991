/*
 * Mirrors the caret of two template inputs, one for incident and one for patient identifiers, into
 * dependency properties and back. Each input has two properties. A Source property is filled with
 * the input's current CaretIndex by the selection-changed handler. A Sink property has a change
 * callback that moves the caret to the given index. Keeping the two directions in separate
 * properties lets one binding read the caret from Source while another drives it through Sink.
 */
using System.Windows;
using System.Windows.Controls;


namespace ObroRo.Common.Presentation.Controls.CaseIdentifierCreation
{
    /// <summary>
    /// Interaction logic for IdentifierCreationView.xaml
    /// </summary>
    public partial class IdentifierCreationView : UserControl
    {
        public IdentifierCreationView()
        {
            // Builds the XAML content, including _incidentIdTemplate and _patientIdTemplate, which
            // both sink callbacks and both selection handlers read.
            InitializeComponent();
        }

        #region Incident dependency properties

        /// <summary>
        /// Registered without metadata, so it defaults to 0 and has no callback; writing it never
        /// moves the caret, and OnIncidentTemplateSelectionChanged keeps it in step with the input.
        /// </summary>
        public static readonly DependencyProperty IncidentTemplateCaretPositionSourceProperty =
            DependencyProperty.Register("IncidentTemplateCaretPositionSource",
                                        typeof(int), typeof(IdentifierCreationView));

        /// <summary>
        /// The callback runs only when the value actually changes, so assigning the same index
        /// twice, or assigning 0 while it is still at its default of 0, does not reposition the
        /// caret.
        /// </summary>
        public static readonly DependencyProperty IncidentTemplateCaretPositionSinkProperty =
            DependencyProperty.Register("IncidentTemplateCaretPositionSink",
                                        typeof(int), typeof(IdentifierCreationView),
                                        new UIPropertyMetadata(0, IncidentTemplateCaretPositionSinkChangedCallback));

        public int IncidentTemplateCaretPositionSource
        {
            get
            {
                return (int)GetValue(IncidentTemplateCaretPositionSourceProperty);
            }
            set
            {
                SetValue(IncidentTemplateCaretPositionSourceProperty, value);
            }
        }

        public int IncidentTemplateCaretPositionSink
        {
            get
            {
                return (int)GetValue(IncidentTemplateCaretPositionSinkProperty);
            }
            set
            {
                SetValue(IncidentTemplateCaretPositionSinkProperty, value);
            }
        }

        private static void IncidentTemplateCaretPositionSinkChangedCallback(DependencyObject o,
                                                                     DependencyPropertyChangedEventArgs e)
        {
            var view = (IdentifierCreationView)o;

            var newCaretIndex = (int)e.NewValue;

            // An index past the end of the current text is dropped rather than applied: with text
            // "AB-12" (length 5), a sink value of 5 puts the caret at the end, while 7 leaves the
            // caret where it is even though the property now holds 7.
            var currentText = view._incidentIdTemplate.Text;
            if (newCaretIndex > currentText.Length)
            {
                return;
            }

            view._incidentIdTemplate.CaretIndex = newCaretIndex;
        }

        private void OnIncidentTemplateSelectionChanged(object sender, RoutedEventArgs e)
        {
            // Copies the input's CaretIndex into Source each time this handler runs, so a binding
            // on Source sees the latest caret position.
            this.SetValue(IncidentTemplateCaretPositionSourceProperty, _incidentIdTemplate.CaretIndex);
        }

        #endregion

        #region Patient dependency properties

        /// <summary>
        /// The patient pair works exactly as the incident pair above, but against
        /// _patientIdTemplate.
        /// </summary>
        public static readonly DependencyProperty PatientTemplateCaretPositionSourceProperty =
            DependencyProperty.Register("PatientTemplateCaretPositionSource",
                                        typeof(int), typeof(IdentifierCreationView));

        public static readonly DependencyProperty PatientTemplateCaretPositionSinkProperty =
            DependencyProperty.Register("PatientTemplateCaretPositionSink",
                                        typeof(int), typeof(IdentifierCreationView),
                                        new UIPropertyMetadata(0, PatientTemplateCaretPositionSinkChangedCallback));

        public int PatientTemplateCaretPositionSource
        {
            get
            {
                return (int)GetValue(PatientTemplateCaretPositionSourceProperty);
            }
            set
            {
                SetValue(PatientTemplateCaretPositionSourceProperty, value);
            }
        }

        public int PatientTemplateCaretPositionSink
        {
            get
            {
                return (int)GetValue(PatientTemplateCaretPositionSinkProperty);
            }
            set
            {
                SetValue(PatientTemplateCaretPositionSinkProperty, value);
            }
        }

        private static void PatientTemplateCaretPositionSinkChangedCallback(DependencyObject o,
                                                                            DependencyPropertyChangedEventArgs e)
        {
            var view = (IdentifierCreationView)o;

            var newCaretIndex = (int)e.NewValue;

            var currentText = view._patientIdTemplate.Text;
            if (newCaretIndex > currentText.Length)
            {
                return;
            }

            view._patientIdTemplate.CaretIndex = newCaretIndex;
        }

        private void OnPatientTemplateSelectionChanged(object sender, RoutedEventArgs e)
        {
            this.SetValue(PatientTemplateCaretPositionSourceProperty, _patientIdTemplate.CaretIndex);
        }

        #endregion
    }
}
