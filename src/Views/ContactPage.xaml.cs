/*
 * Builds the contact page; its constructor only loads its compiled XAML markup.
 */
namespace BrasaNix.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ContactPage : BaseContentPage
{
	public ContactPage()
	{
		InitializeComponent();
	}
}
