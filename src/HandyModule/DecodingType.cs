using System;

namespace HandyModule
{
    /// <summary>
    /// Barcode formats to search for, one bit each, so several can be combined.
    /// </summary>
    [Flags]
    public enum DecodingType
    {
        AZTEC = 1 << 0,
        CODABAR = 1 << 1,
        Code128 = 1 << 2,
        Code39 = 1 << 3,
        Code93 = 1 << 4,
        DataMatrix = 1 << 5,
        EAN13 = 1 << 6,
        EAN8 = 1 << 7,
        ITF = 1 << 8,
        MaxiCode = 1 << 9,
        PDF417 = 1 << 10,
        QRCode = 1 << 11,
        RSS14 = 1 << 12,
        RSSExpanded = 1 << 13,
        UPCA = 1 << 14,
        UPCE = 1 << 15,
        UPCEANExtension = 1 << 16
    }
}
