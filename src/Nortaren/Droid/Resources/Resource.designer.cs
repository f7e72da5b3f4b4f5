// Android resource ids, as aapt numbers them from Resources/ (layout/Tabbar.xml, layout/Toolbar.xml,
// values/styles.xml).

namespace Nortaren.Droid
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
    public partial class Resource
    {
        public partial class Layout
        {
            // aapt id: 0x7f040000
            public const int Tabbar = 2130968576;

            // aapt id: 0x7f040001
            public const int Toolbar = 2130968577;
        }

        public partial class Style
        {
            // aapt id: 0x7f050000
            public const int MainTheme = 2131034112;
        }
    }
}
