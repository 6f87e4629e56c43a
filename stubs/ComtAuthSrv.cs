// Stands in for the authentication server's module types.
using System.Collections.Generic;

namespace Solbetec
{
    public enum CLDAPReturnCode
    {
        LDAP_SUCCESS,
        LDAP_INVALID_CREDENTIALS,
        LDAP_NO_SUCH_OBJECT,
        LDAP_AUTH_OTHER
    }

    public class AuthCode
    {
        public readonly CLDAPReturnCode code;

        public AuthCode(CLDAPReturnCode code)
        {
            this.code = code;
        }
    }

    public abstract class IComtAuthSrvMModule
    {
        public abstract string getName();
        public abstract string getDescription();
        public abstract AuthCode auth(Dictionary<string, string[]> values, out string[] logMessages);
    }
}
