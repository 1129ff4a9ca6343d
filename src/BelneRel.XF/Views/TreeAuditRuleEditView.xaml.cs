/*
 * Code-behind for the tree audit rule edit page; it only builds the XAML content.
 */
using BelneRel.XF.Controls;

namespace BelneRel.XF.Views
{
    public partial class TreeAuditRuleEditView : InitializableContentPage
    {
        public TreeAuditRuleEditView()
        {
            InitializeComponent();
        }
    }
}
