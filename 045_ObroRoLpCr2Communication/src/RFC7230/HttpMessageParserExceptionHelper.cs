/*
 * Builds, without throwing them, the HttpMessageParserException instances that the RFC 7230
 * message parser reports. These cover stream capability problems, size limits, unknown versions or
 * message types, and syntax errors in the request line, status line, header fields, chunked
 * transfer coding and message body. Each factory pairs one fixed text from
 * NonlocalizableStrings_HttpErrorMessages with its own integer code, and together the codes fill
 * the range 257 to 292 with no gaps or repeats. Callers must throw the returned object themselves,
 * as in throw HttpMessageParserExceptionHelper.CreateMaxLengthExceededException(); a bare call has
 * no effect.
 */
using System;
using System.Globalization;
using ObroRo.LpCr2.Communication.Resources;

namespace ObroRo.LpCr2.Communication.RFC7230
{
    /// <summary>
    /// The class is static and holds no state, so parser code anywhere in the assembly can call the
    /// factories without setup. Every result is typed as Exception, but each one is an
    /// HttpMessageParserException carrying the code written next to it.
    /// </summary>
    internal static class HttpMessageParserExceptionHelper
    {
        /// <summary>
        /// Code 258 goes with the message for a stream that cannot be read. A new instance is
        /// created on every call, so no exception object is shared between failures.
        /// </summary>
        public static Exception CreateStreamDoesNotSupportReadingException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.StreamDoesNotSupportReadingError;
            return new HttpMessageParserException(error, 258);
        }

        /// <summary>
        /// Code 259 is the writing counterpart of 258, so the two stream capability errors can be
        /// told apart by their codes alone.
        /// </summary>
        public static Exception CreateStreamDoesNotSupportWritingException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.StreamDoesNotSupportWritingError;
            return new HttpMessageParserException(error, 259);
        }

        /// <summary>
        /// Code 260 is created without any length values: nothing is formatted into the resource
        /// text, so a caller that needs the limit or the length reached must record them
        /// separately.
        /// </summary>
        public static Exception CreateMaxLengthExceededException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.MaxLengthExceededError;
            return new HttpMessageParserException(error, 260);
        }

        /// <summary>
        /// Code 261 is the general unknown-version error. The request-line and status-line variants
        /// below use 267 and 270, so the code shows which part of the message held the version.
        /// </summary>
        public static Exception CreateUnknownHttpVersionException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.UnknownHttpVersionError;
            return new HttpMessageParserException(error, 261);
        }

        public static Exception CreateUnknownHttpMessageTypeException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.UnknownHttpMessageTypeError;
            return new HttpMessageParserException(error, 262);
        }

        /// <summary>
        /// This is the only factory that formats its text. The position is inserted into the
        /// MessageSyntaxError template with the invariant culture, so it prints as plain digits,
        /// for example 1234 and never 1.234 or 1,234, whatever the thread culture. Its code, 257,
        /// is the lowest in the range.
        /// </summary>
        public static Exception CreateMessageSyntaxException(uint position)
        {
            string error = string.Format(CultureInfo.InvariantCulture, NonlocalizableStrings_HttpErrorMessages.MessageSyntaxError, position);
            return new HttpMessageParserException(error, 257);
        }

        /// <summary>
        /// Codes 263 to 267 form the request-line group, in this order: missing line, malformed
        /// line, bad method token, bad request target and unknown version.
        /// </summary>
        public static Exception CreateRequestLineMandatoryException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.RequestLineMandatoryError;
            return new HttpMessageParserException(error, 263);
        }

        public static Exception CreateRequestLineSyntaxException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.RequestLineSyntaxError;
            return new HttpMessageParserException(error, 264);
        }

        public static Exception CreateRequestLineMethodTokenException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.RequestLineMethodTokenError;
            return new HttpMessageParserException(error, 265);
        }

        public static Exception CreateRequestLineRequestTargetException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.RequestLineRequestTargetError;
            return new HttpMessageParserException(error, 266);
        }

        public static Exception CreateRequestLineUnknownHttpVersionException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.RequestLineUnknownHttpVersionError;
            return new HttpMessageParserException(error, 267);
        }

        /// <summary>
        /// Codes 268 to 271 form the status-line group, in this order: missing line, malformed
        /// line, unknown version and unknown status code.
        /// </summary>
        public static Exception CreateStatusLineMandatoryException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.StatusLineMandatoryError;
            return new HttpMessageParserException(error, 268);
        }

        public static Exception CreateStatusLineSyntaxException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.StatusLineSyntaxError;
            return new HttpMessageParserException(error, 269);
        }

        public static Exception CreateStatusLineUnknownHttpVersionException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.StatusLineUnknownHttpVersionError;
            return new HttpMessageParserException(error, 270);
        }

        public static Exception CreateStatusLineUnknownStatusCodeException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.StatusLineUnknownStatusCodeError;
            return new HttpMessageParserException(error, 271);
        }

        /// <summary>
        /// Codes 272 to 281 form the header-field group. Obsolete line folding takes 272, then a
        /// missing field, a missing colon and a bad field name take 273 to 275.
        /// </summary>
        public static Exception CreateHeaderFieldObsoleteLineFoldingException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.HeaderFieldObsoleteLineFoldingError;
            return new HttpMessageParserException(error, 272);
        }

        public static Exception CreateHeaderFieldMandatoryException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.HeaderFieldMandatoryError;
            return new HttpMessageParserException(error, 273);
        }

        public static Exception CreateHeaderFieldMandatoryColonException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.HeaderFieldMandatoryColonError;
            return new HttpMessageParserException(error, 274);
        }

        public static Exception CreateHeaderFieldFieldNameTokenException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.HeaderFieldFieldNameTokenError;
            return new HttpMessageParserException(error, 275);
        }

        /// <summary>
        /// The field-value checks are split by where the bad character sits: the first position
        /// (276), a later position (277) or the last position (278).
        /// </summary>
        public static Exception CreateHeaderFieldFieldValueFirstCharException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.HeaderFieldFieldValueFirstCharError;
            return new HttpMessageParserException(error, 276);
        }

        public static Exception CreateHeaderFieldFieldValueNthCharException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.HeaderFieldFieldValueNthCharError;
            return new HttpMessageParserException(error, 277);
        }

        public static Exception CreateHeaderFieldFieldValueLastCharException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.HeaderFieldFieldValueLastCharError;
            return new HttpMessageParserException(error, 278);
        }

        /// <summary>
        /// Codes 279 to 281 cover syntax errors inside a header value: a quoted string, a comment
        /// and a value token.
        /// </summary>
        public static Exception CreateHeaderFiledQuotedStringSyntaxException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.HeaderFiledQuotedStringSyntaxError;
            return new HttpMessageParserException(error, 279);
        }

        public static Exception CreateHeaderFiledCommentSyntaxException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.HeaderFiledCommentSyntaxError;
            return new HttpMessageParserException(error, 280);
        }

        public static Exception CreateHeaderFiledValueTokenSyntaxException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.HeaderFiledValueTokenSyntaxError;
            return new HttpMessageParserException(error, 281);
        }

        /// <summary>
        /// Codes 282 to 288 belong to chunked transfer coding. They cover the CRLF that ends a
        /// chunk and the chunk size, then the chunk-extension parts in this order: semicolon, name,
        /// equal sign, quoted string and token.
        /// </summary>
        public static Exception CreateTransferChunkEndingCrLfException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.TransferChunkEndingCrLfError;
            return new HttpMessageParserException(error, 282);
        }

        public static Exception CreateTransferChunkSizeException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.TransferChunkSizeError;
            return new HttpMessageParserException(error, 283);
        }

        public static Exception CreateTransferChunkExtensionSemicolonSyntaxException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.TransferChunkExtensionSemicolonSyntaxError;
            return new HttpMessageParserException(error, 284);
        }

        public static Exception CreateTransferChunkExtensionNameException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.TransferChunkExtensionNameError;
            return new HttpMessageParserException(error, 285);
        }

        public static Exception CreateTransferChunkExtensionEqualSignSyntaxException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.TransferChunkExtensionEqualSignSyntaxError;
            return new HttpMessageParserException(error, 286);
        }

        public static Exception CreateTransferChunkExtensionQuotedStringException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.TransferChunkExtensionQuotedStringError;
            return new HttpMessageParserException(error, 287);
        }

        public static Exception CreateTransferChunkExtensionTokenException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.TransferChunkExtensionTokenError;
            return new HttpMessageParserException(error, 288);
        }

        /// <summary>
        /// Codes 289 and 290 concern the message body: errors in its chunked transfer coding and in
        /// its Content-Length value.
        /// </summary>
        public static Exception CreateMessageBodyChunkedTransferCodingException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.MessageBodyChunkedTransferCodingError;
            return new HttpMessageParserException(error, 289);
        }

        public static Exception CreateMessageBodyContentLengthValueException()
        {
            string error = NonlocalizableStrings_HttpErrorMessages.MessageBodyContentLengthValueError;
            return new HttpMessageParserException(error, 290);
        }

        /// <summary>
        /// Codes 291 and 292 close the range and report that a request or a response object could
        /// not be created. They pass the resource text straight to the constructor, which gives the
        /// same result as going through a local.
        /// </summary>
        public static Exception CreateHttpRequestCreationException()
        {
            return new HttpMessageParserException(NonlocalizableStrings_HttpErrorMessages.HttpRequestCreationError, 291);
        }

        public static Exception CreateHttpResponseCreationException()
        {
            return new HttpMessageParserException(NonlocalizableStrings_HttpErrorMessages.HttpResponseCreationError, 292);
        }
    }
}
