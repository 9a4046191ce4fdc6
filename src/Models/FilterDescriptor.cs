/*
 * Holds one filter condition and renders it as predicate text, with the value left as the @0
 * placeholder. The Value setter stores strings that parse as a GUID as a Guid, and DateTime values
 * without their time part. ToString checks Column and Operation against the two patterns and
 * throws ArgumentException on a null or non-matching value before building the text.
 */
using System;
using System.Text.RegularExpressions;

#nullable enable

namespace Renlerio.Core.Models {
  public class FilterDescriptor {
    /// <summary>
    /// Accepts identifiers or dotted member paths such as "Order.Customer.Name"; spaces, brackets
    /// and leading digits fail.
    /// </summary>
    private static readonly Regex ColumnPattern =
      new Regex(@"^[A-Za-z_][A-Za-z0-9_]*(\.[A-Za-z_][A-Za-z0-9_]*)*$", RegexOptions.CultureInvariant);

    /// <summary>
    /// One or two characters from = ! &lt; &gt; (e.g. "&lt;=") or a run of letters.
    /// </summary>
    private static readonly Regex OperationPattern =
      new Regex(@"^(?:[=!<>]{1,2}|[A-Za-z]+)$", RegexOptions.CultureInvariant);

    private object? _value;

    public string? Column { get; set; }

    public string? Operation { get; set; }

    public object? Value {
      get { return _value; }
      set {
        // Strings that don't parse as a GUID are stored unchanged.
        if (value is string s && Guid.TryParse(s, out Guid guid)) {
          _value = guid;
        }
        // If it's just a date, set the time to midnight to make it date only type column
        else if (value is DateTime date) {
          _value = date.Date;
        }
        else {
          _value = value;
        }
      }
    }

    public override string ToString() {
      if (Column == null || !ColumnPattern.IsMatch(Column)) {
        throw new ArgumentException("Invalid filter column.", nameof(Column));
      }
      if (Operation == null || !OperationPattern.IsMatch(Operation)) {
        throw new ArgumentException("Invalid filter operation.", nameof(Operation));
      }

      // The match is case-sensitive: Column "Name" with "startswith" gives "Name.StartsWith(@0)",
      // with ">=" gives "Name >= @0", and with "Contains" gives "Name Contains @0".
      return Operation switch
      {
        "contains" => Column + ".Contains(@0)",
        "notcontains" => "!" + Column + ".Contains(@0)",
        "startswith" => Column + ".StartsWith(@0)",
        "endswith" => Column + ".EndsWith(@0)",
        "=" => Column + " " + "==" + " @0",
        _ => Column + " " + Operation + " @0",
      };
    }
  }
}
