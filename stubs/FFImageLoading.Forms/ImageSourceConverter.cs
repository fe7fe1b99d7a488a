// Stand-in for FFImageLoading.Forms' ImageSourceConverter: "resource://Name" becomes a stream of the
// embedded resource Name (looked up in the app's assembly first, then in every loaded one); any other
// string is converted as Xamarin.Forms converts it (a uri or a file).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class ImageSourceConverter : TypeConverter
    {
        private const string Prefisso = "resource://";

        public static bool IsResource(string value) => value != null && value.StartsWith(Prefisso, StringComparison.OrdinalIgnoreCase);

        public override object ConvertFromInvariantString(string value)
        {
            if (!IsResource(value))
            {
                return new Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString(value);
            }
            var nome = value.Substring(Prefisso.Length);
            return new StreamImageSource { Stream = token => Task.FromResult(ApriRisorsa(nome)) };
        }

        public static Stream ApriRisorsa(string nome)
        {
            var assembly = Application.Current?.GetType().Assembly;
            var assemblies = new[] { assembly }.Concat(AppDomain.CurrentDomain.GetAssemblies()).Where(a => a != null && !a.IsDynamic);
            var contenitore = assemblies.FirstOrDefault(a => a.GetManifestResourceNames().Contains(nome));
            return contenitore?.GetManifestResourceStream(nome);
        }
    }
}
