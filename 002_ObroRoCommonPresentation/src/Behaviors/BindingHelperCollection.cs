/*
 * Typed freezable collection that lets XAML group BindingHelper instances into one resource.
 */
using System.Windows;

namespace ObroRo.Common.Presentation.Behaviors
{
    public class BindingHelperCollection : FreezableCollection<BindingHelper>
    {      
    }
}
