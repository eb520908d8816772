// Stand-in for XF.Material's Material: the set-up the material controls need before a person uses them.
using System;
using Xamarin.Forms;

namespace XF.Material.Forms
{
    public static class Material
    {
        internal static Application Application { get; private set; }

        public static void Init(Application app)
        {
            Application = app ?? throw new ArgumentNullException(nameof(app));
        }
    }
}
