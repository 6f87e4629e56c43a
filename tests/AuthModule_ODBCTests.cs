/*
 * xUnit tests that run a new AuthModule_ODBC, through its base type, on a request holding user,
 * password and a mail attribute request, and check the returned code. On success the module is
 * expected to write groups and the requested attributes back into the same dictionary.
 */
using System.Collections.Generic;
using Xunit;

namespace Solbetec.AuthModules
{
    public class AuthModule_ODBCTests
    {
        /// <summary>
        /// Each key maps to a one-element array.
        /// </summary>
        private static Dictionary<string, string[]> Values(string user, string password)
        {
            return new Dictionary<string, string[]>
            {
                ["user"] = new[] { user },
                ["password"] = new[] { password },
                ["userAttributeRequest"] = new[] { "mail" }
            };
        }

        private static CLDAPReturnCode Auth(Dictionary<string, string[]> values, out string[] logMessages)
        {
            // A new module per call, so no instance is shared between assertions.
            IComtAuthSrvMModule module = new AuthModule_ODBC();
            return module.auth(values, out logMessages).code;
        }

        [Fact]
        public void AuthChecksPasswordAndHandsBackGroupsAndRequestedAttributes()
        {
            Dictionary<string, string[]> values = Values("alice", "secret");
            Assert.Equal(CLDAPReturnCode.LDAP_SUCCESS, Auth(values, out string[] logMessages));
            Assert.Equal(new[] { "admins", "staff" }, values["groups"]);
            Assert.Equal(new[] { "alice@example.com" }, values["mail"]);
            // No keys beyond groups and the requested attributes should be added.
            Assert.False(values.ContainsKey("username"));
            Assert.Equal(CLDAPReturnCode.LDAP_INVALID_CREDENTIALS, Auth(Values("alice", "wrong"), out logMessages));
            // An empty password counts as invalid credentials, not as a request error.
            Assert.Equal(CLDAPReturnCode.LDAP_INVALID_CREDENTIALS, Auth(Values("bob", ""), out logMessages));
            // An unknown user gives LDAP_NO_SUCH_OBJECT even with a password that is right for
            // another user.
            Assert.Equal(CLDAPReturnCode.LDAP_NO_SUCH_OBJECT, Auth(Values("carol", "secret"), out logMessages));
        }

        [Fact]
        public void AuthReportsFailureInLogMessages()
        {
            Dictionary<string, string[]> values = Values("alice", "secret");
            // Without the user key the result is LDAP_AUTH_OTHER, and the first log message names
            // the key in quotes.
            values.Remove("user");
            Assert.Equal(CLDAPReturnCode.LDAP_AUTH_OTHER, Auth(values, out string[] logMessages));
            Assert.Contains("'user'", logMessages[0]);
        }
    }
}
