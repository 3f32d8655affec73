/*
 * Supplies a view cell built from compiled XAML, plus a template selector that chooses between an
 * incoming-cell and an outgoing-cell template for each message in a list.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelbeTo.CustomCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncomingViewCell : ViewCell
    {
        public IncomingViewCell()
        {
            InitializeComponent();
        }
    }

    class MyDataTemplateSelector : DataTemplateSelector
    {
        readonly DataTemplate incomingDataTemplate;
        readonly DataTemplate outgoingDataTemplate;

        public MyDataTemplateSelector()
        {
            // Retain instances!
            this.incomingDataTemplate = new DataTemplate(typeof(IncomingViewCell));
            this.outgoingDataTemplate = new DataTemplate(typeof(OutgoingViewCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var messageVm = item as Models.Message;
            // Items that are not Message objects get no template, because the selector returns
            // null for them.
            if (messageVm == null)
                return null;

            // IsIncoming alone decides the template.
            return messageVm.IsIncoming ? this.incomingDataTemplate : this.outgoingDataTemplate;
        }
    }
}
