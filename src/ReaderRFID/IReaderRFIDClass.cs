/*
 * Dual COM interface through which callers read a card's identifier as a string.
 */
using System;
using System.Runtime.InteropServices;

namespace ReaderRFID
{
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("71FD338A-6B0F-433F-8769-9D733DE6BA68")]
    public interface IReaderRFIDClass
    {
        /// <summary>
        /// TagRFID returns the uppercase hex identifier from the first reader, or an empty string
        /// on any failure.
        /// </summary>
        string LerRFID();
    }
}
