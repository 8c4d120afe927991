using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ObroRo.LpCr2.Communication.RFC7230
{
    /// <summary>
    /// Implements header field processing according to RFC7230 specification.
    /// </summary>
    internal sealed class HeaderField
    {
        /// <summary>
        /// Not readonly: ParseRawHeader, MakeCopy and ParseFieldValueComponents replace this list
        /// through an object initializer after the constructor has run.
        /// </summary>
        private List<string> _fieldValues = new List<string>();     // List for repeated fields.

        public const int MaxLength = 8000;              // The maximum number of characters in the header is limited due to the risk of DoS attack.

        public const string ContentLength = "Content-Length";
        public const string TransferEncoding = "Transfer-Encoding";

        /// <summary>
        /// Gets the header filed name for the current instance.
        /// </summary>
        public string FieldName { get; private set; }

        /// <summary>
        /// Gets an enumerator for a collection of raw field values for the current instance.
        /// </summary>
        public IEnumerable<string> FieldValues
        {
            get
            {
                // The live list is returned, not a copy, so changing the field values while a
                // caller enumerates this throws InvalidOperationException.
                return _fieldValues;
            }
        }

        /// <summary>
        /// Initializes a new instance of HeaderField.
        /// </summary>
        /// <param name="fieldName">The header field name.</param>
        public HeaderField(string fieldName)
        {
            // An empty name is rejected too, with the same ArgumentNullException as null.
            if (string.IsNullOrEmpty(fieldName))
            {
                throw new ArgumentNullException("fieldName");
            }

            FieldName = fieldName;
        }

        /// <summary>
        /// Adds the specified value to a collection of field value.
        /// </summary>
        /// <param name="value">The header field value.</param>
        public void Add(string value)
        {
            _fieldValues.Add(value);
        }

        /// <summary>
        /// Adds the specified collection to a collection of field value.
        /// </summary>
        /// <param name="collection">The collection of header field values.</param>
        public void AddRange(IEnumerable<string> collection)
        {
            _fieldValues.AddRange(collection);
        }

        /// <summary>
        /// Removes the specified value from a collection of field value.
        /// </summary>
        /// <param name="value">The header field value to remove.</param>
        public void RemoveFieldValues(string value)
        {
            // Comparison is ordinal and case-sensitive, and every matching entry is removed, not
            // only the first.
            _fieldValues.RemoveAll(v => string.Equals(value, v, StringComparison.Ordinal));
        }

        /// <summary>
        /// Removes all items from collection of field values.
        /// </summary>
        public void ClearFieldValues()
        {
            _fieldValues.Clear();
        }
        
        // Parses a raw header and creates a new instance of HeaderField.
        public static HeaderField ParseRawHeader(string rawLine)
        {
            // Specification remark:
            
            // RFC7230 3.2:
            // Each header field consists of a case-insensitive field name followed by a colon (":"),
            // optional leading whitespace, the field value, and optional trailing whitespace.

            // An HTTP/1.1 message parser MUST parse the header fields and MUST NOT reject 
            // messages based on the number of occurrences of any given header field that is not singleton.
            // A sender MUST NOT generate multiple header fields with the same field name
            // in a message unless either the entire field value for that
            // header field is defined as a comma-separated list.
            // A recipient MUST be able to parse
            // multiple header fields with the same field name.

            // *. Header fields must be presented in a single line [ OK ].
            // *. Header field parser should parse (accept) header fields based of the number of occurrences.
            //    It should be treated as a bug if the server does not receive multiple header fields with the corresponding name.

            if (string.IsNullOrEmpty(rawLine))
            {
                throw HttpMessageParserExceptionHelper.CreateHeaderFieldMandatoryException();
            }

            // rawLine[0] is in range here because the null or empty line was rejected just above.
            if (AugmentedBackusNaurForm.IsWhiteSpace(rawLine[0]))
            {
                // RFC7230 3.2: 
                // Historically, HTTP header field values could be extended over
                // multiple lines by preceding each extra line with at least one space
                // or horizontal tab (obs-fold).  
                // A sender MUST NOT generate a message that includes
                // line folding (i.e., that has any field-value that contains a match to
                // the obs-fold rule) unless the message is intended for packaging
                // within the message/http media type.

                // *. Header line starting with a withespace char is rejected (obsolete header line folding error) [ OK ].

                throw HttpMessageParserExceptionHelper.CreateHeaderFieldObsoleteLineFoldingException();
            }

            if (!rawLine.Contains(':'))
            {
                // RFC7230 3.2: Each header field consists of a case-insensitive field name followed by a colon (":"),
                //              optional leading whitespace, the field value, and optional trailing whitespace.
                //              No whitespace is allowed between the header field name and colon ( "For security reasons, any request message received..." ).

                // *. Header line that does not contain at least one colon character is rejected (colon error) [ OK ].

                throw HttpMessageParserExceptionHelper.CreateHeaderFieldMandatoryColonException();
            }

            // A count of 2 splits at the first colon only, so colons in the value survive: "Host:
            // a:8080" gives "Host" and " a:8080".
            string[] fieldNameAndFieldValue = rawLine.Split(new[] { ':' }, 2);

            // Not trimmed, so in "Host :" the space stays in the name and reaches the token check
            // below.
            string fieldName = fieldNameAndFieldValue[0];                                                                           // The first item is the header field name (which should not be a whitespace-trimmed).
            // The colon check above ensures two parts; the second may be empty, as for "X-Name:".
            string rawFieldValue = fieldNameAndFieldValue.Length > 1 ? fieldNameAndFieldValue[1] : null;                            // The second item is the rest (the rest part is not white space trimmed!).
            // Example: "Content-Length:  42 " gives the value "42"; a value of only whitespace
            // trims to "", which passes the validation below.
            string fieldValue = string.IsNullOrEmpty(rawFieldValue) ? rawFieldValue : rawFieldValue.Trim(Octet.WhiteSpaces);         // Separator colon should not have any whitespace after it. If there is any process whitespaces string trim.


            // RFC7230 3.2: A field value might be preceded and/or followed by optional whitespace (OWS)
            //              The field value does not include any leading or trailing whitespace.
            //              When a message via a proxy that replaces the
            //              field-name's letter-casing, those aberrant field names will be treated
            //              as distinct from the registered field name and will be ignored.

            // *. White space characters are not accepted (and transfered as part of the actual value) in the header field name [ OK ].
            // *. The field value might be whitespace trimmed according to the specification requirements [ OK ].


            EnsureAccurateFieldName(fieldName);
            // This runs on the trimmed value, so the first and last character rules apply after
            // the surrounding whitespace is gone.
            EnsureAccurateFieldValue(fieldValue);

            List<string> fieldValues = new List<string>();
            
            // An empty value is still stored, so "X-Name:" yields one entry "".
            if (fieldValue != null)
            {
                fieldValues.Add(fieldValue);
            }

            return new HeaderField(fieldName) { _fieldValues = fieldValues };
        }

        /// <summary>
        /// The copy gets its own list, so adding or removing values on it leaves this instance
        /// untouched; the strings themselves are shared.
        /// </summary>
        public HeaderField MakeCopy()
        {
            List<string> fieldValues = new List<string>();

            if (FieldValues != null)
            {
                fieldValues.AddRange(FieldValues);
            }

            return new HeaderField(FieldName) { _fieldValues = fieldValues };
        }

        // Parses all field value components (according to RFC7230), removes the invalid
        // field values, and writes them in the new instance of HeaderField.
        public HeaderField ParseFieldValueComponents()
        {
            // Builds a new instance and leaves this one's raw values as they were. Example: the
            // raw value a, "b c" (note) gives the components "a" and "b c"; the comment is
            // dropped.
            List<string> collection = new List<string>();

            if (FieldValues != null)
            {
                foreach (string value in FieldValues)
                {
                    // AddRange runs the lazy iterator at once, so a syntax error throws here and
                    // no partial instance is returned.
                    collection.AddRange(ParseFieldValueComponents(value));
                }
            }

            return new HeaderField(FieldName) { _fieldValues = collection };
        }

        // Iterator over one of the field values. Each iteration yields one field value component (according to RFC7230).
        private static IEnumerable<string> ParseFieldValueComponents(string fieldValue)
        {
            // The buffer is consumed from the front. Every branch below removes at least one
            // character, so the loop always ends.
            StringBuilder content = StringBuilderFactory.Create(fieldValue);

            while (content.Length > 0)
            {
                string fieldComponent = null;                                               // Field component. The field component may be an empty string.
                char firstChar = content[0];                                                // Checks the first character in the field value.

                switch (firstChar)
                {
                    case '"':                                                               // --- Handling quoted strings, i.e. handling, escaping, and finding boundaries between quoted-strings. ---

                        fieldComponent = content.ExtractQuotedString(HttpMessageParserExceptionHelper.CreateHeaderFiledQuotedStringSyntaxException());
                        break;

                    case '(':                                                               // --- Handling comments, i.e. handling, escaping, and finding boundaries between quoted-strings. ---

                        // The comment text is discarded; fieldComponent stays null and nothing is
                        // yielded.
                        content.ExtractComment(HttpMessageParserExceptionHelper.CreateHeaderFiledCommentSyntaxException());
                        break;

                    default:

                        if (AugmentedBackusNaurForm.IsTokenChar(firstChar))                 // --- Handling tokens. ---
                        {
                            fieldComponent = content.ExtractToken(HttpMessageParserExceptionHelper.CreateHeaderFiledValueTokenSyntaxException());

                            // A token must be followed by the end of the value, whitespace or a
                            // delimiter; anything else throws the token syntax error.
                            EnsureForDelimitingCharacter(content);
                        }
                        else if (AugmentedBackusNaurForm.IsWhiteSpace(firstChar) ||         // whitespace or delimiters are not 
                            AugmentedBackusNaurForm.IsDelimiter(firstChar))                 // included in the result.
                        {
                            content.Remove(0, 1);
                        }
                        else
                        {
                            // Characters that are neither token, whitespace nor delimiter are
                            // dropped without an error.
                            content.Remove(0, 1);
                        }

                        break;                                                              // Anything else is treated either whitespace or delimiter...          
                }

                // An empty quoted string "" yields nothing, the same as a comment.
                if (!string.IsNullOrEmpty(fieldComponent))
                {
                    yield return fieldComponent;
                }
            }
        }

        // Checks whether or not the specified field name is according to RFC7230 specification.
        private static void EnsureAccurateFieldName(string fieldName)
        {
            // RFC7230 3.2: field-name     = token.
            // RFC7230 3.2.6: token = 1*tchar ( tchar = VCHAR except delimiters = 1*( "!" / "#" / "$" / "%" / "&" / "'" / "*" / "+" / "-" / "&" / "|" / "~" / DIGIT / ALPHA ) ).

            if (!AugmentedBackusNaurForm.IsToken(fieldName))
            {
                throw HttpMessageParserExceptionHelper.CreateHeaderFieldFieldNameTokenException();
            }
        }

        // Checks whether or not the specified field value is according to RFC7230 specification.
        private static void EnsureAccurateFieldValue(string fieldValue)
            {
            // RFC7230 3.2: 
            // field-value - Each header field consists of a case-insensitive field name followed by a colon (":"),
            //               optional leading whitespace, the field value, and optional trailing whitespace.
            // field-value = *( field-content / obs-fold ).
            // field-content = field-vchar [ 1*( " " / "\t" / field-vchar ) field-vchar ].
            // field-vchar = VCHAR / obs-text.
            // obs-fold = CRLF 1*( SP HTAB ).

            if (string.IsNullOrEmpty(fieldValue))
            {
                // RFC7230 3.2: 
                // The field value does not include any leading or trailing whitespace.  
                // When a proxy forwards a message and that message's field-value has
                // its leading or trailing whitespace removed, the proxy MUST NOT
                // modify the words in the field-value.

                return;
            }

            // First character check.

            char firstCharacter = fieldValue[0];

            // The first and last characters are checked separately so that each gets its own error
            // code. Only interior characters may be whitespace.
            bool hasCorrectFirstChar = AugmentedBackusNaurForm.IsVisibleChar(firstCharacter) ||
                                       AugmentedBackusNaurForm.IsObsoleteText(firstCharacter);

            if (!hasCorrectFirstChar)
            {
                throw HttpMessageParserExceptionHelper.CreateHeaderFieldFieldValueFirstCharException();
            }

            // Last character check.

            char lastCharacter = fieldValue[fieldValue.Length - 1];

            bool hasCorrectLastChar = AugmentedBackusNaurForm.IsVisibleChar(lastCharacter) ||
                                      AugmentedBackusNaurForm.IsObsoleteText(lastCharacter);

            if (!hasCorrectLastChar)
            {
                throw HttpMessageParserExceptionHelper.CreateHeaderFieldFieldValueLastCharException();
            }

            // Nth character check.

            bool hasCorrectNthChars = fieldValue.All(c => AugmentedBackusNaurForm.IsVisibleChar(c) ||
                                                          AugmentedBackusNaurForm.IsObsoleteText(c) ||
                                                          AugmentedBackusNaurForm.IsWhiteSpace(c));

            if (!hasCorrectNthChars)
            {
                throw HttpMessageParserExceptionHelper.CreateHeaderFieldFieldValueNthCharException();
            }
        }

        // Checks whether or not next character is a delimiter or white space character.
        private static void EnsureForDelimitingCharacter(StringBuilder content)
        {
            // A token at the very end of the value needs no following delimiter.
            if (content.Length == 0)
            {
                // An empty buffer is correct.

                return;
            }

            bool hasCorrectNextCharacter = AugmentedBackusNaurForm.IsDelimiter(content[0]) || 
                                    AugmentedBackusNaurForm.IsWhiteSpace(content[0]);

            if (!hasCorrectNextCharacter)
            {
                throw HttpMessageParserExceptionHelper.CreateHeaderFiledValueTokenSyntaxException();
            }            
        }
    }
}
