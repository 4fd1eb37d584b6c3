// Stand-in for DevExpress XtraReports (not available here): data rows, member paths and the small expression language the module's bindings use.
using System.Collections;
using System.Data;
using System.Globalization;
using System.Reflection;
using DevExpress.DataAccess.ObjectBinding;

namespace DevExpress.XtraReports.UI;

internal static class ReportData
{
    public static IEnumerable<object> Rows(XtraReportBase aReport)
    {
        if (aReport.DataSource == null && aReport is DetailReportBand && aReport._parent is XtraReportBase lParent)
        {
            var lParentRow = lParent.GetCurrentRow();
            var lMember = aReport.DataMember ?? string.Empty;
            var lParentMember = EffectiveMember(lParent);
            if (!string.IsNullOrEmpty(lParentMember) && lMember.StartsWith(lParentMember + ".", StringComparison.Ordinal))
            {
                lMember = lMember.Substring(lParentMember.Length + 1);
            }
            return string.IsNullOrEmpty(lMember) ? new object[] { null } : Items(Value(lParentRow, lMember, true));
        }
        return Rows(aReport.DataSource, aReport.DataMember);
    }

    private static string EffectiveMember(XtraReportBase aReport) => aReport.DataSource == null && aReport._parent is XtraReportBase lParent && string.IsNullOrEmpty(aReport.DataMember) ? EffectiveMember(lParent) : aReport.DataMember;

    private static IEnumerable<object> Rows(object aSource, string aMember)
    {
        switch (aSource)
        {
            case null:
                return new object[] { null };
            case ObjectDataSource lObjectSource:
                return lObjectSource.DataSource is Type or null ? new object[0] : Rows(lObjectSource.DataSource, aMember);
            case DataSet lDataSet:
                var lParts = (aMember ?? string.Empty).Split(new[] { '.' }, 2);
                var lTable = lParts[0].Length > 0 && lDataSet.Tables.Contains(lParts[0]) ? lDataSet.Tables[lParts[0]] : lDataSet.Tables.Count > 0 ? lDataSet.Tables[0] : null;
                return lTable == null ? new object[0] : Rows(lTable, lParts.Length > 1 ? lParts[1] : null);
            case DataTable lDataTable:
                IEnumerable<object> lRows = lDataTable.DefaultView.Cast<object>();
                var lPath = aMember ?? string.Empty;
                if (lPath.StartsWith(lDataTable.TableName + ".", StringComparison.Ordinal))
                {
                    lPath = lPath.Substring(lDataTable.TableName.Length + 1);
                }
                return lPath.Length == 0 || lPath == lDataTable.TableName ? lRows : lRows.SelectMany(r => Items(Value(r, lPath, true)));
            case string:
                return new[] { aSource };
            case IEnumerable lEnumerable:
                return lEnumerable.Cast<object>();
            default:
                return string.IsNullOrEmpty(aMember) ? new[] { aSource } : Items(Value(aSource, aMember, true));
        }
    }

    private static IEnumerable<object> Items(object aValue) => aValue switch
    {
        null => new object[0],
        string => new[] { aValue },
        IEnumerable lItems => lItems.Cast<object>(),
        _ => new[] { aValue }
    };

    public static object Value(object aRow, string aPath) => Value(aRow, aPath, false);

    private static object Value(object aRow, string aPath, bool aKeepList)
    {
        var lValue = aRow;
        var lParts = (aPath ?? string.Empty).Split('.');
        for (var i = 0; i < lParts.Length && lValue != null; i++)
        {
            var lName = lParts[i].Trim().Trim('[', ']');
            var lLast = i == lParts.Length - 1;
            if (lName.Length == 0)
            {
                continue;
            }
            if (lValue is DataRow lDataRow)
            {
                lValue = lDataRow.Table.DefaultView.Cast<DataRowView>().FirstOrDefault(v => v.Row == lDataRow) ?? (object)lDataRow.ItemArray;
            }
            if (lValue is DataRowView lView)
            {
                if (lView.Row.Table.Columns.Contains(lName))
                {
                    lValue = lView[lName] is DBNull ? null : lView[lName];
                }
                else if (lView.Row.Table.ChildRelations.Contains(lName))
                {
                    var lChildren = lView.CreateChildView(lName);
                    lValue = lLast && aKeepList ? lChildren : lChildren.Count > 0 ? lChildren[0] : null;
                }
                else
                {
                    lValue = null;
                }
                continue;
            }
            if (lValue is IEnumerable && lValue is not string && !(lLast && aKeepList))
            {
                lValue = ((IEnumerable)lValue).Cast<object>().FirstOrDefault();
                i--;
                continue;
            }
            var lType = lValue.GetType();
            const BindingFlags lFlags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
            var lProperty = lType.GetProperty(lName, BindingFlags.Public | BindingFlags.Instance) ?? lType.GetProperties(lFlags).FirstOrDefault(p => string.Equals(p.Name, lName, StringComparison.OrdinalIgnoreCase) && p.GetIndexParameters().Length == 0);
            if (lProperty != null && lProperty.GetIndexParameters().Length == 0)
            {
                lValue = lProperty.GetValue(lValue, null);
            }
            else
            {
                lValue = lType.GetField(lName, lFlags)?.GetValue(lValue);
            }
        }
        return lValue;
    }

    public static object BindingValue(XtraReportBase aReport, string aPath)
    {
        for (var lReport = aReport; lReport != null; lReport = lReport._parent as XtraReportBase)
        {
            var lMember = EffectiveMember(lReport);
            if (!string.IsNullOrEmpty(lMember) && aPath.StartsWith(lMember + ".", StringComparison.Ordinal))
            {
                return Value(lReport.GetCurrentRow(), aPath.Substring(lMember.Length + 1));
            }
        }
        var lRow = aReport?.GetCurrentRow();
        var lParts = aPath.Split(new[] { '.' }, 2);
        if (lParts.Length > 1 && lRow is DataRowView lView && lView.Row.Table.TableName == lParts[0])
        {
            return Value(lRow, lParts[1]);
        }
        return Value(lRow, aPath);
    }

    public static object Evaluate(string aExpression, Func<string, object> aField) => new Expression(aExpression, aField).Run();

    public static bool IsTrue(object aValue) => aValue is bool lBool ? lBool : aValue != null && aValue is not DBNull && !(aValue is string lText && lText.Length == 0) && (!IsNumber(aValue) || Convert.ToDecimal(aValue) != 0);

    private static bool IsNumber(object aValue) => aValue is Enum || aValue is IConvertible && Type.GetTypeCode(aValue.GetType()) is >= TypeCode.SByte and <= TypeCode.Decimal;

    private static bool AreEqual(object a, object b)
    {
        if (a == null || b == null)
        {
            return a == null && b == null;
        }
        if (a is bool || b is bool)
        {
            return IsTrue(a) == IsTrue(b);
        }
        if (IsNumber(a) && IsNumber(b))
        {
            return Convert.ToDecimal(a) == Convert.ToDecimal(b);
        }
        return string.Equals(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture), StringComparison.Ordinal);
    }

    private sealed class Expression
    {
        private readonly string _text;
        private readonly Func<string, object> _field;
        private int _pos;

        public Expression(string aText, Func<string, object> aField)
        {
            _text = aText ?? string.Empty;
            _field = aField;
        }

        public object Run()
        {
            var lValue = Or();
            Skip();
            if (_pos < _text.Length)
            {
                throw new FormatException("Unexpected '" + _text.Substring(_pos) + "' in expression: " + _text);
            }
            return lValue;
        }

        private void Skip()
        {
            while (_pos < _text.Length && char.IsWhiteSpace(_text[_pos]))
            {
                _pos++;
            }
        }

        private bool Eat(string aToken)
        {
            Skip();
            if (string.Compare(_text, _pos, aToken, 0, aToken.Length, StringComparison.OrdinalIgnoreCase) != 0)
            {
                return false;
            }
            var lEnd = _pos + aToken.Length;
            if (char.IsLetter(aToken[0]) && lEnd < _text.Length && (char.IsLetterOrDigit(_text[lEnd]) || _text[lEnd] == '_'))
            {
                return false;
            }
            _pos = lEnd;
            return true;
        }

        private object Or()
        {
            var lValue = And();
            while (Eat("||") || Eat("or"))
            {
                var lRight = And();
                lValue = IsTrue(lValue) || IsTrue(lRight);
            }
            return lValue;
        }

        private object And()
        {
            var lValue = Compare();
            while (Eat("&&") || Eat("and"))
            {
                var lRight = Compare();
                lValue = IsTrue(lValue) && IsTrue(lRight);
            }
            return lValue;
        }

        private object Compare()
        {
            var lValue = Sum();
            if (Eat("==") || Eat("="))
            {
                return AreEqual(lValue, Sum());
            }
            if (Eat("!=") || Eat("<>"))
            {
                return !AreEqual(lValue, Sum());
            }
            foreach (var lOp in new[] { "<=", ">=", "<", ">" })
            {
                if (Eat(lOp))
                {
                    var lRight = Sum();
                    var lCompare = IsNumber(lValue) && IsNumber(lRight) ? Convert.ToDecimal(lValue).CompareTo(Convert.ToDecimal(lRight)) : string.CompareOrdinal(Convert.ToString(lValue), Convert.ToString(lRight));
                    return lOp switch { "<=" => lCompare <= 0, ">=" => lCompare >= 0, "<" => lCompare < 0, _ => lCompare > 0 };
                }
            }
            return lValue;
        }

        /// <summary>
        /// Only + and - are handled here, and there is no multiplication level, so *, / and % stop
        /// parsing with a FormatException. The DevExpress criteria language supports all of these
        /// operators.
        /// </summary>
        private object Sum()
        {
            var lValue = Unary();
            while (true)
            {
                if (Eat("+"))
                {
                    var lRight = Unary();
                    lValue = IsNumber(lValue) && IsNumber(lRight) ? Convert.ToDecimal(lValue) + Convert.ToDecimal(lRight) : (object)(Convert.ToString(lValue, CultureInfo.CurrentCulture) + Convert.ToString(lRight, CultureInfo.CurrentCulture));
                }
                else if (Eat("-"))
                {
                    lValue = Convert.ToDecimal(lValue) - Convert.ToDecimal(Unary());
                }
                else
                {
                    return lValue;
                }
            }
        }

        private object Unary()
        {
            if (Eat("!") || Eat("not"))
            {
                return !IsTrue(Unary());
            }
            if (Eat("-"))
            {
                return -Convert.ToDecimal(Unary());
            }
            return Primary();
        }

        private object Primary()
        {
            Skip();
            if (_pos >= _text.Length)
            {
                throw new FormatException("Unexpected end of expression: " + _text);
            }
            var c = _text[_pos];
            if (c == '(')
            {
                _pos++;
                var lValue = Or();
                Expect(")");
                return lValue;
            }
            if (c == '\'')
            {
                var lText = new System.Text.StringBuilder();
                for (_pos++; _pos < _text.Length; _pos++)
                {
                    if (_text[_pos] == '\'')
                    {
                        if (_pos + 1 < _text.Length && _text[_pos + 1] == '\'')
                        {
                            lText.Append('\'');
                            _pos++;
                            continue;
                        }
                        _pos++;
                        return lText.ToString();
                    }
                    lText.Append(_text[_pos]);
                }
                return lText.ToString();
            }
            if (c == '[')
            {
                var lPath = new List<string>();
                do
                {
                    Skip();
                    var lEnd = _text.IndexOf(']', _pos);
                    if (_text[_pos] != '[' || lEnd < 0)
                    {
                        throw new FormatException("Bad field in expression: " + _text);
                    }
                    lPath.Add(_text.Substring(_pos + 1, lEnd - _pos - 1));
                    _pos = lEnd + 1;
                }
                while (Eat("."));
                return _field(string.Join(".", lPath));
            }
            // Literals are limited to plain digits with optional dots, quoted strings, true, false
            // and null. Date literals in #...# and ?Parameter references, which the DevExpress
            // criteria language accepts, fall through to the function branch with an empty name
            // and fail at Expect("(").
            if (char.IsDigit(c))
            {
                var lStart = _pos;
                while (_pos < _text.Length && (char.IsDigit(_text[_pos]) || _text[_pos] == '.'))
                {
                    _pos++;
                }
                var lNumber = _text.Substring(lStart, _pos - lStart);
                return lNumber.Contains('.') ? decimal.Parse(lNumber, CultureInfo.InvariantCulture) : (object)long.Parse(lNumber, CultureInfo.InvariantCulture);
            }
            if (Eat("true"))
            {
                return true;
            }
            if (Eat("false"))
            {
                return false;
            }
            if (Eat("null"))
            {
                return null;
            }
            var lNameStart = _pos;
            while (_pos < _text.Length && char.IsLetterOrDigit(_text[_pos]))
            {
                _pos++;
            }
            var lFunction = _text.Substring(lNameStart, _pos - lNameStart);
            Expect("(");
            var lArgs = new List<object>();
            if (!Eat(")"))
            {
                do
                {
                    lArgs.Add(Or());
                }
                while (Eat(","));
                Expect(")");
            }
            // Only Iif, IsNullOrEmpty, ToStr, Trim and Concat are known, matched without regard to
            // case, and any other name throws. The DevExpress criteria language also has many more
            // functions, such as Upper, Lower, Len and Substring.
            switch (lFunction.ToLowerInvariant())
            {
                case "iif":
                    for (var i = 0; i + 1 < lArgs.Count; i += 2)
                    {
                        if (IsTrue(lArgs[i]))
                        {
                            return lArgs[i + 1];
                        }
                    }
                    return lArgs.Count % 2 == 1 ? lArgs[lArgs.Count - 1] : null;
                case "isnullorempty":
                    return lArgs[0] == null || Convert.ToString(lArgs[0]).Length == 0;
                case "tostr":
                    return Convert.ToString(lArgs[0]);
                case "trim":
                    return Convert.ToString(lArgs[0])?.Trim();
                case "concat":
                    return string.Concat(lArgs);
                default:
                    throw new FormatException("Unknown function " + lFunction + " in expression: " + _text);
            }
        }

        private void Expect(string aToken)
        {
            if (!Eat(aToken))
            {
                throw new FormatException("Expected '" + aToken + "' in expression: " + _text);
            }
        }
    }
}
