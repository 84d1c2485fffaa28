// Stand-in for the Visual Studio Shell's Package base class (Microsoft.VisualStudio.Shell), which
// needs a running Visual Studio to be sited. Only what the package uses: the host sites it with a
// service provider, which runs Initialize, and GetService asks that provider.
using System;

namespace Microsoft.VisualStudio.Shell
{
    public abstract class Package : IServiceProvider
    {
        private IServiceProvider _site;

        /// <summary>
        /// Called by the host once it has created the package.
        /// </summary>
        public void SetSite(IServiceProvider site)
        {
            _site = site;
            Initialize();
        }

        protected virtual void Initialize()
        {
        }

        protected object GetService(Type serviceType)
        {
            return _site != null ? _site.GetService(serviceType) : null;
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return GetService(serviceType);
        }
    }
}
