/*
 * Code-behind for the tree edit page; it only builds the XAML content.
 */
using BelneRel.XF.Controls;

namespace BelneRel.XF.Views
{
    public partial class TreeEditView : InitializableContentPage
    {
        public TreeEditView()
        {
            InitializeComponent();
        }
    }
}
