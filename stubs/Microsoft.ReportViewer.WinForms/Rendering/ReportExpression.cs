// Part of the Microsoft ReportViewer stand-in: the expressions of a definition. A value that doesn't start with '='
// is plain text. Served (what the suite's definitions use): string literals, Fields!X.Value, Parameters!X.Value,
// Globals!PageNumber/TotalPages, '&' joining, Not, and the functions First(expr[, "DataSet"]), CInt(value) and
// String.Format(format, args...).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Microsoft.Reporting.WinForms.Rendering
{
    /// <summary>
    /// Compiles the text after '=' into a delegate over a DataScope and runs it at once. Unlike
    /// Report Viewer, which evaluates these as Visual Basic expressions, only the forms this parser
    /// knows are accepted and anything else throws ReportRenderingException. That includes number
    /// literals, arithmetic and comparison operators, and any other function.
    /// </summary>
    internal static class ReportExpression
    {
        public static object Evaluate(string text, DataScope scope)
        {
            if (text == null || !text.StartsWith("="))
                return text;
            return new Parser(text.Substring(1)).ParseAll()(scope);
        }

        public static string ToText(object value)
        {
            return value == null ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        public static bool ToBoolean(object value)
        {
            if (value == null)
                return false;
            if (value is string)
                return bool.Parse((string)value);
            return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        private sealed class Parser
        {
            private readonly List<string> _tokens;
            private int _position;
            private readonly string _text;

            public Parser(string text)
            {
                _text = text;
                _tokens = Tokenize(text);
            }

            public Func<DataScope, object> ParseAll()
            {
                var result = ParseConcatenation();
                if (_position != _tokens.Count)
                    throw Error("unexpected '" + _tokens[_position] + "'");
                return result;
            }

            private Func<DataScope, object> ParseConcatenation()
            {
                var left = ParseUnary();
                while (Peek() == "&")
                {
                    _position++;
                    var first = left;
                    var second = ParseUnary();
                    left = scope => ToText(first(scope)) + ToText(second(scope));
                }
                return left;
            }

            private Func<DataScope, object> ParseUnary()
            {
                if (string.Equals(Peek(), "Not", StringComparison.OrdinalIgnoreCase))
                {
                    _position++;
                    var operand = ParseUnary();
                    return scope => !ToBoolean(operand(scope));
                }
                return ParsePrimary();
            }

            private Func<DataScope, object> ParsePrimary()
            {
                var token = Next();
                if (token.StartsWith("\""))
                {
                    var literal = token.Substring(1, token.Length - 2).Replace("\"\"", "\"");
                    return scope => literal;
                }
                if (token.Contains("!"))
                    return ParseReference(token);
                if (Peek() == "(")
                    return ParseCall(token);
                throw Error("unknown name '" + token + "'");
            }

            private Func<DataScope, object> ParseReference(string token)
            {
                var parts = token.Split('!');
                var collection = parts[0];
                var name = parts[1];
                if (collection.Equals("Globals", StringComparison.OrdinalIgnoreCase))
                {
                    if (name.Equals("PageNumber", StringComparison.OrdinalIgnoreCase))
                        return scope => scope.PageNumber;
                    if (name.Equals("TotalPages", StringComparison.OrdinalIgnoreCase))
                        return scope => scope.TotalPages;
                    throw Error("unknown global '" + name + "'");
                }
                if (!name.EndsWith(".Value", StringComparison.OrdinalIgnoreCase))
                    throw Error("'" + token + "' must end with .Value");
                name = name.Substring(0, name.Length - ".Value".Length);
                if (collection.Equals("Fields", StringComparison.OrdinalIgnoreCase))
                    return scope => scope.GetField(name);
                if (collection.Equals("Parameters", StringComparison.OrdinalIgnoreCase))
                {
                    return scope =>
                    {
                        IList<string> values;
                        if (!scope.Parameters.TryGetValue(name, out values))
                            throw new ReportRenderingException("The report has no parameter '" + name + "'.");
                        // A multi-value parameter gives only its first value here, and always as a
                        // string. In Report Viewer, Parameters!X.Value of a multi-value parameter
                        // is an array, and each value has the parameter's declared data type.
                        return values.FirstOrDefault();
                    };
                }
                throw Error("unknown collection '" + collection + "'");
            }

            private Func<DataScope, object> ParseCall(string name)
            {
                Expect("(");
                var arguments = new List<Func<DataScope, object>>();
                string dataSetName = null;
                if (Peek() != ")")
                {
                    do
                    {
                        arguments.Add(ParseConcatenation());
                    }
                    while (TryTake(","));
                }
                Expect(")");

                switch (name.ToLowerInvariant())
                {
                    case "first":
                        if (arguments.Count == 2)
                            dataSetName = (string)arguments[1](null);
                        var value = arguments[0];
                        return scope =>
                        {
                            var dataSet = dataSetName != null ? scope.GetDataSet(dataSetName) : scope.CurrentSet;
                            if (dataSet == null)
                                throw new ReportRenderingException(name + " needs a data set scope.");
                            return dataSet.Rows.Count == 0 ? null : value(scope.WithRow(dataSet, dataSet.Rows[0]));
                        };
                    case "cint":
                        return scope => Convert.ToInt32(arguments[0](scope), CultureInfo.InvariantCulture);
                    case "string.format":
                        return scope => string.Format(CultureInfo.CurrentCulture, ToText(arguments[0](scope)),
                            arguments.Skip(1).Select(argument => argument(scope)).ToArray());
                }
                throw Error("unknown function '" + name + "'");
            }

            private string Peek()
            {
                return _position < _tokens.Count ? _tokens[_position] : null;
            }

            private string Next()
            {
                if (_position >= _tokens.Count)
                    throw Error("unexpected end");
                return _tokens[_position++];
            }

            private bool TryTake(string token)
            {
                if (Peek() != token)
                    return false;
                _position++;
                return true;
            }

            private void Expect(string token)
            {
                if (!TryTake(token))
                    throw Error("'" + token + "' expected");
            }

            private Exception Error(string message)
            {
                return new ReportRenderingException("Expression '=" + _text + "': " + message + ".");
            }

            private static List<string> Tokenize(string text)
            {
                var tokens = new List<string>();
                int i = 0;
                while (i < text.Length)
                {
                    char c = text[i];
                    if (char.IsWhiteSpace(c))
                    {
                        i++;
                    }
                    else if (c == '"')
                    {
                        var literal = new StringBuilder("\"");
                        i++;
                        while (true)
                        {
                            if (i >= text.Length)
                                throw new ReportRenderingException("Expression '=" + text + "': unterminated string.");
                            if (text[i] == '"' && (i + 1 >= text.Length || text[i + 1] != '"'))
                                break;
                            if (text[i] == '"')
                                literal.Append(text[i++]);
                            literal.Append(text[i++]);
                        }
                        i++;
                        tokens.Add(literal.Append('"').ToString());
                    }
                    else if (char.IsLetterOrDigit(c) || c == '_')
                    {
                        int start = i;
                        while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == '!' || text[i] == '.'))
                            i++;
                        tokens.Add(text.Substring(start, i - start));
                    }
                    else
                    {
                        tokens.Add(c.ToString());
                        i++;
                    }
                }
                return tokens;
            }
        }
    }
}
