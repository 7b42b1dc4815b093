// Stand-in for the PCSC NuGet package: only the members that LerRFID calls, handed on to PC/SC
// Lite (libpcsclite.so.1). On 64-bit Linux its LONG and DWORD are 8 bytes: long and IntPtr here.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace PCSC
{
    public enum SCardScope { System = 2 }
    public enum SCardShareMode { Shared = 2 }
    public enum SCardProtocol { Any = 3 }
    public enum SCardReaderDisposition { Leave = 0 }
    /// <summary>
    /// Only Success is named here, unlike the package's SCardError, which names the PC/SC error
    /// codes; any other result cast to this enum stays an unnamed number.
    /// </summary>
    public enum SCardError { Success = 0 }

    internal static class PcscLite
    {
        private const string Lib = "libpcsclite.so.1";

        [DllImport(Lib)]
        public static extern long SCardEstablishContext(IntPtr scope, IntPtr reserved1, IntPtr reserved2, out IntPtr context);

        [DllImport(Lib)]
        public static extern long SCardReleaseContext(IntPtr context);

        [DllImport(Lib)]
        public static extern long SCardListReaders(IntPtr context, byte[] groups, byte[] readers, ref IntPtr length);

        [DllImport(Lib)]
        public static extern long SCardConnect(IntPtr context, string reader, IntPtr mode, IntPtr protocols, out IntPtr card, out IntPtr protocol);

        [DllImport(Lib)]
        public static extern long SCardTransmit(IntPtr card, IntPtr[] sendPci, byte[] send, IntPtr sendLength, IntPtr receivePci, byte[] receive, ref IntPtr length);

        [DllImport(Lib)]
        public static extern long SCardDisconnect(IntPtr card, IntPtr disposition);
    }

    public class ContextFactory
    {
        public static readonly ContextFactory Instance = new ContextFactory();

        public SCardContext Establish(SCardScope scope)
        {
            IntPtr handle;
            long result = PcscLite.SCardEstablishContext((IntPtr)scope, IntPtr.Zero, IntPtr.Zero, out handle);
            if (result != 0)
            {
                throw new InvalidOperationException("SCardEstablishContext: " + result.ToString("X"));
            }
            return new SCardContext { Handle = handle };
        }
    }

    public class SCardContext : IDisposable
    {
        internal IntPtr Handle;

        public string[] GetReaders()
        {
            byte[] names = new byte[4096];
            IntPtr length = (IntPtr)names.Length;
            if (PcscLite.SCardListReaders(Handle, null, names, ref length) != 0)
            {
                return new string[0];
            }
            return Encoding.UTF8.GetString(names).Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public void Dispose()
        {
            PcscLite.SCardReleaseContext(Handle);
        }
    }

    public class SCardReader : IDisposable
    {
        private readonly SCardContext context;
        private IntPtr card;
        private IntPtr protocol;

        public SCardReader(SCardContext context)
        {
            this.context = context;
        }

        public SCardError Connect(string readerName, SCardShareMode mode, SCardProtocol protocols)
        {
            return (SCardError)PcscLite.SCardConnect(context.Handle, readerName, (IntPtr)mode, (IntPtr)protocols, out card, out protocol);
        }

        public SCardError Transmit(byte[] send, ref byte[] receive)
        {
            IntPtr[] sendPci = { protocol, (IntPtr)(2 * IntPtr.Size) };
            IntPtr length = (IntPtr)receive.Length;
            long result = PcscLite.SCardTransmit(card, sendPci, send, (IntPtr)send.Length, IntPtr.Zero, receive, ref length);
            Array.Resize(ref receive, (int)length);
            return (SCardError)result;
        }

        public SCardError Disconnect(SCardReaderDisposition disposition)
        {
            return (SCardError)PcscLite.SCardDisconnect(card, (IntPtr)disposition);
        }

        public void Dispose()
        {
        }
    }
}
