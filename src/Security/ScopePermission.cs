/*
 * Represents an access right as a scope name plus a Permission enum value, written as
 * "scope:Permission". Parse, TryParse and the string constructor trim the text, lower-case the
 * scope and match the permission name ignoring case. Includes checks whether this grant covers a
 * requested scope and permission, and ListIncludedScopes expands the grant. Equality, hashing and
 * ordering treat the scope case-insensitively and compare the permission by value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace Renlerio.Core.Security
{
    /// <summary>
    /// ex: "event_log:Update, color_code:Read"
    /// </summary>
    public class ScopePermission : IComparable<ScopePermission>, IEquatable<ScopePermission>
    {
        private const int ScopeIndex = 0;

        /// <summary>
        /// Defaults to Unrestricted, which is also what a bare scope without ':' receives when
        /// parsed.
        /// </summary>
        public Permission Permission { get; set; } = Permission.Unrestricted;

        public ScopePermission()
        {
        }

        /// <summary>
        /// Delegates to Parse, so an unknown permission name throws NotSupportedException. Blank
        /// input leaves Scope null and Permission Unrestricted.
        /// </summary>
        public ScopePermission(string scopePermission)
        {
            var parsed = Parse(scopePermission);
            if (parsed != null)
            {
                Scope = parsed.Scope;
                Permission = parsed.Permission;
            }
        }

        /// <summary>
        /// Stores the scope exactly as given, without trimming or lower-casing; comparisons still
        /// ignore case.
        /// </summary>
        public ScopePermission(string scope, Permission permission)
        {
            Scope = scope;
            Permission = permission;
        }

        public string Scope { get; set; }

        /// <summary>
        /// Uses the static object.Equals: two nulls are equal, one null is unequal, and otherwise
        /// the overridden Equals decides.
        /// </summary>
        public static bool operator ==(ScopePermission left, ScopePermission right)
        {
            return Equals(left, right);
        }
        public static bool operator !=(ScopePermission left, ScopePermission right)
        {
            return !Equals(left, right);
        }
        /// <summary>
        /// The ordering operators call CompareTo on the left operand.
        /// </summary>
        public static bool operator <(ScopePermission left, ScopePermission right)
        {
            return left.CompareTo(right) < 0;
        }
        public static bool operator >(ScopePermission left, ScopePermission right)
        {
            return left.CompareTo(right) > 0;
        }
        public static bool operator <=(ScopePermission left, ScopePermission right)
        {
            return left.CompareTo(right) <= 0;
        }
        public static bool operator >=(ScopePermission left, ScopePermission right)
        {
            return left.CompareTo(right) >= 0;
        }
        /// <summary>
        /// Returns null for null or whitespace input. The scope is lower-cased and the permission
        /// name is matched case-insensitively, so " Event_Log:update " gives "event_log" with Update.
        /// Only the first two ':' parts are read.
        /// </summary>
        public static ScopePermission Parse(string scope)
        {
            if (string.IsNullOrWhiteSpace(scope))
            {
                return null;
            }
            var parts = scope.Trim().Split(':');
            var permission = Permission.Unrestricted;
            if (parts.Length > 1 && !Enum.TryParse(parts[1], true, out permission))
            {
                throw new NotSupportedException(string.Format(CoreStrings.PermissionNotSupported, parts[1]));
            }
            return new ScopePermission()
            {
                Scope = parts[0].ToLowerInvariant(),
                Permission = permission
            };
        }

        /// <summary>
        /// Splits like Parse, but an unrecognised permission gives false and a null result instead
        /// of throwing. "orders:Update" succeeds, while "orders:Bogus" and blank input fail.
        /// Enum.TryParse also accepts numeric text such as "orders:2".
        /// </summary>
        public static bool TryParse(string scope, out ScopePermission scopePermission)
        {
            scopePermission = null;
            if (string.IsNullOrWhiteSpace(scope))
            {
                return false;
            }
            var success = true;
            var parts = scope.Trim().Split(':');
            scopePermission = new ScopePermission()
            {
                Scope = parts[0].ToLowerInvariant(),
                Permission = Permission.Unrestricted,
            };
            if (parts.Length > 1)
            {
                if (Enum.TryParse(parts[1], true, out Permission permission))
                {
                    scopePermission.Permission = permission;
                }
                else
                {
                    success = false;
                    scopePermission = null;
                }
            }
            return success;
        }

        /// <summary>
        /// Returns the text before the first ':' without trimming or lower-casing, so
        /// "Event_Log:Update" gives "Event_Log". Null and empty input come back unchanged.
        /// </summary>
        public static string GetScopeOnly(string scope)
        {
            if (string.IsNullOrEmpty(scope))
            {
                return scope;
            }
            return scope.Split(':')[0];
        }

        /// <summary>
        /// A single shared static instance with the default Unrestricted permission; every reader
        /// gets the same object.
        /// </summary>
        public static readonly ScopePermission UnMapped = new ScopePermission()
        {
            Scope = "!MAPPED"
        };

        /// <summary>
        /// Parses the request with Parse's rules first, so "EVENT_LOG:update" is checked as
        /// event_log with Update. An unknown permission name throws NotSupportedException.
        /// </summary>
        public bool Includes(string scopePermission)
        {
            return Includes(ScopePermission.Parse(scopePermission));
        }

        public bool Includes(ScopePermission scopePermission)
        {
            return Includes(scopePermission.Scope, scopePermission.Permission);
        }

        /// <summary>
        /// True only when the scopes match ignoring case and Permission.Includes accepts the
        /// requested permission for this grant. A matching scope alone is not enough.
        /// </summary>
        public bool Includes(string scope, Permission permission)
        {
            return string.Equals(Scope, scope, StringComparison.OrdinalIgnoreCase) && Permission.Includes(permission);
        }

        /// <summary>
        /// Pairs this scope with each permission that ListIncludedPermissions yields. The result is
        /// materialised into an array so that enumerating it again does not rerun the query.
        /// </summary>
        public IEnumerable<ScopePermission> ListIncludedScopes()
        {
            return Permission.ListIncludedPermissions().Select(p => new ScopePermission(Scope, p)).ToArray();
        }

        /// <summary>
        /// Formatting is delegated to AppendToScope; a null result becomes an empty string, so
        /// ToString never returns null.
        /// </summary>
        public override string ToString() => Permission.AppendToScope(Scope) ?? string.Empty;

        /// <summary>
        /// The scope order outweighs the permission order by offsetting it 255 either way, so any
        /// scope difference stays larger than a byte permission difference. For example, "a:Read"
        /// vs "b:Update" gives -1-255 plus the permission comparison, which is still negative. An
        /// empty or null scope sorts after every named scope.
        /// </summary>
        public int CompareTo(ScopePermission obj)
        {
            int compared;

            if (string.IsNullOrEmpty(Scope))
            {
                compared = string.IsNullOrEmpty(obj.Scope) ? 0 : 255;
            }
            else if (string.IsNullOrEmpty(obj.Scope))
            {
                compared = -255;
            }
            else
            {
                compared = string.Compare(this.Scope, obj.Scope, StringComparison.OrdinalIgnoreCase);
                if (compared > 0)
                    compared += 255;
                else if (compared < 0)
                    compared += -255;
            }
            compared += ((byte)this.Permission).CompareTo((byte)obj.Permission);
            return compared;
        }

        /// <summary>
        /// Scope is matched ignoring case and Permission must be the same value, so new
        /// ScopePermission("Orders", Permission.Update) equals the parsed "orders:update".
        /// </summary>
        public bool Equals(ScopePermission other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return string.Equals(Scope, other.Scope, StringComparison.OrdinalIgnoreCase) && Permission == other.Permission;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires the exact runtime type, so a derived-class instance never equals a plain
            // ScopePermission through this overload.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((ScopePermission)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Hashes the scope with the case-insensitive comparer to match Equals, so "Orders"
                // and "orders" get the same hash. The unchecked block lets the multiply by 397
                // wrap instead of throwing.
                return ((Scope != null ? StringComparer.OrdinalIgnoreCase.GetHashCode(Scope) : 0) * 397) ^ (byte)Permission;
            }
        }
    }
}
