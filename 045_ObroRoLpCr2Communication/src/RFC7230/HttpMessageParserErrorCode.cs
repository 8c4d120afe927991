/*
 * Holds the numeric error codes for the HTTP message parser as UInt16 constants, grouped by the
 * part of a message each one names. Every public code is 0x0100 plus a distinct offset, running
 * without gaps from 0x01 to 0x24. For example, the last one, 0x0100 + 0x24, is 0x0124 (292).
 */
using System;

namespace ObroRo.LpCr2.Communication.RFC7230
{
    /// <summary>
    /// Provides LifeNet service error code for HTTP message parser software component.
    /// </summary>
    internal static class HttpMessageParserErrorCode
    {
        /// <summary>
        /// The common base of every code in this class. The public constants repeat the literal
        /// 0x0100 rather than referring to this constant, so changing only this value moves no
        /// code.
        /// </summary>
        private const UInt16 BaseError                                  = 0x0100;

        /// <summary>
        /// General message and stream errors use offsets 0x01 to 0x06, so MessageSyntaxError is
        /// 0x0101 (257).
        /// </summary>
        public const UInt16 MessageSyntaxError                          = 0x0100 + 0x01;
        public const UInt16 StreamDoesNotSupportReadingError            = 0x0100 + 0x02;
        public const UInt16 StreamDoesNotSupportWritingError            = 0x0100 + 0x03;
        public const UInt16 MaxLengthExceededError                      = 0x0100 + 0x04;
        public const UInt16 UnknownHttpVersionError                     = 0x0100 + 0x05;
        public const UInt16 UnknownHttpMessageTypeError                 = 0x0100 + 0x06;

        /// <summary>
        /// Request-line errors use offsets 0x07 to 0x0B.
        /// </summary>
        public const UInt16 RequestLineMandatoryError                   = 0x0100 + 0x07;
        public const UInt16 RequestLineSyntaxError                      = 0x0100 + 0x08;
        public const UInt16 RequestLineMethodTokenError                 = 0x0100 + 0x09;
        public const UInt16 RequestLineRequestTargetError               = 0x0100 + 0x0A;
        public const UInt16 RequestLineUnknownHttpVersionError          = 0x0100 + 0x0B;

        /// <summary>
        /// Status-line errors use offsets 0x0C to 0x0F.
        /// </summary>
        public const UInt16 StatusLineMandatoryError                    = 0x0100 + 0x0C;
        public const UInt16 StatusLineSyntaxError                       = 0x0100 + 0x0D;
        public const UInt16 StatusLineUnknownHttpVersionError           = 0x0100 + 0x0E;
        public const UInt16 StatusLineUnknownStatusCodeError            = 0x0100 + 0x0F;

        /// <summary>
        /// Header-field errors use offsets 0x10 to 0x19.
        /// </summary>
        public const UInt16 HeaderFieldObsoleteLineFoldingError         = 0x0100 + 0x10;
        public const UInt16 HeaderFieldMandatoryError                   = 0x0100 + 0x11;
        public const UInt16 HeaderFieldMandatoryColonError              = 0x0100 + 0x12;
        public const UInt16 HeaderFieldFieldNameTokenError              = 0x0100 + 0x13;
        public const UInt16 HeaderFieldFieldValueFirstCharError         = 0x0100 + 0x14;
        public const UInt16 HeaderFieldFieldValueNthCharError           = 0x0100 + 0x15;
        public const UInt16 HeaderFieldFieldValueLastCharError          = 0x0100 + 0x16;
        public const UInt16 HeaderFiledQuotedStringSyntaxError          = 0x0100 + 0x17;
        public const UInt16 HeaderFiledCommentSyntaxError               = 0x0100 + 0x18;
        public const UInt16 HeaderFiledValueTokenSyntaxError            = 0x0100 + 0x19;

        /// <summary>
        /// Chunked-transfer errors use offsets 0x1A to 0x20.
        /// </summary>
        public const UInt16 TransferChunkEndingCrLfError                = 0x0100 + 0x1A;
        public const UInt16 TransferChunkSizeError                      = 0x0100 + 0x1B;
        public const UInt16 TransferChunkExtensionSemicolonSyntaxError  = 0x0100 + 0x1C;
        public const UInt16 TransferChunkExtensionNameError             = 0x0100 + 0x1D;
        public const UInt16 TransferChunkExtensionEqualSignSyntaxError  = 0x0100 + 0x1E;
        public const UInt16 TransferChunkExtensionQuotedStringError     = 0x0100 + 0x1F;
        public const UInt16 TransferChunkExtensionTokenError            = 0x0100 + 0x20;

        /// <summary>
        /// Message-body errors use offsets 0x21 and 0x22.
        /// </summary>
        public const UInt16 MessageBodyChunkedTransferCodingError       = 0x0100 + 0x21;
        public const UInt16 MessageBodyContentLengthValueError          = 0x0100 + 0x22;

        /// <summary>
        /// Message creation errors take the two highest offsets. A new code can take offset 0x25
        /// without clashing with any code here.
        /// </summary>
        public const UInt16 HttpRequestCreationError                    = 0x0100 + 0x23;
        public const UInt16 HttpResponseCreationError                   = 0x0100 + 0x24;
    }
}
