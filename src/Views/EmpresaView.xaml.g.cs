namespace Fenroza.Views {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class EmpresaView : global::Xamarin.Forms.ContentView {
        
        public EmpresaView() {
            this.InitializeComponent();
        }
    }
}
