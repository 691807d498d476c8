using System;
using System.Net;

namespace Dratalix.CS.Custom
{
    /// <seealso cref="System.IDisposable" />
    public interface IWebClient : IDisposable
    {
        /// <summary>
        /// Gets or sets the proxy.
        /// </summary>
        /// <value>
        /// The proxy.
        /// </value>
        IWebProxy Proxy { get; set; }

        /// <summary>
        /// Downloads the resource at the address into the given file; the client goes through the
        /// set proxy.
        /// </summary>
        void DownloadFile(Uri _uriAddress, string _sFileName);
    }
}
