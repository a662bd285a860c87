// Stand-in for the package Microsoft.AspNet.WebFormsDependencyInjection.Unity (not served; Mono's
// System.Web has no WebObjectActivator): keeps the application's Unity container for UnityCodeProvider.
using System.Web;
using Unity;

namespace Microsoft.AspNet.WebFormsDependencyInjection.Unity
{
    public static class UnityAdapter
    {
        /// <summary>
        /// The container the generated page classes resolve their constructor arguments from.
        /// </summary>
        public static IUnityContainer Container { get; private set; }

        public static IUnityContainer AddUnity(this HttpApplication application)
        {
            return Container = new UnityContainer();
        }
    }
}
