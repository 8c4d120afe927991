using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.ImportingService.Common.Converters
{
    /// <summary>
    /// There are many flavors that come from LNCaseAndFile and we have a pattern
    /// that has been used throughout our code. Hence, we will put and build the Converter abstract class.
    ///
    /// The following classes in this assembly extend this abstract class:
    /// TrueCPRConverter, FileConverter, SYSALIOConverter, DeviceEpisodeConverter, LP500Converter, LP12Converter, CoffConverter and LpCr2Converter.
    /// </summary>

    public abstract class Converter : IConverter
    {
        /// <summary>
        /// Set by the first Dispose(bool) call. Later calls return early, so disposing a converter
        /// twice does nothing more.
        /// </summary>
        private bool _isDisposed;

        public abstract ILNCaseFile Convert([SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2",
            Justification = "The variable is checked for null in the methods where the is referenced.")] FileSystemInfo path);

        /// <summary>
        /// SuppressFinalize runs even though no finalizer is declared here, so a finalizer added in
        /// a derived class would be skipped once Dispose has run.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;
        }
    }
}
