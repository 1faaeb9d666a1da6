using JaldeZo.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace JaldeZo.Views{[XamlCompilation(XamlCompilationOptions.Compile)]public partial class ApplicationForScholarships6:BaseView{}}
