using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using ObroRo.CodeStat.UI.Controls.Shared.ViewModels;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.Shared.Views
{
    /// <summary>
    /// Interaction logic for TextEditorView.xaml
    /// </summary>
    [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    public partial class TextEditorView : UserControl, IComponentConnector
    {
        private bool _contentLoaded;

        /// <summary>
        /// Initializes a new <see cref="T:TextEditorView"/>-instance
        /// </summary>
        public TextEditorView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            Application.LoadComponent(this, new System.Uri("/ObroRo.CodeStat.UI.Controls;component/src/shared/views/texteditorview.xaml", System.UriKind.Relative));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerNonUserCode]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            _contentLoaded = true;
        }
    }
}
