/*
 * Authenticates a user against an Access database over ODBC by looking up the row whose username
 * matches the supplied "user" value and comparing its password column with the supplied "password"
 * value. While scanning that row, it writes the "groups" column and any columns named in
 * "userAttributeRequest" back into the caller's values dictionary. Any exception becomes
 * LDAP_AUTH_OTHER, with its message returned through logMessages.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Linq;

namespace Solbetec.AuthModules
{
    public class AuthModule_ODBC : IComtAuthSrvMModule
    {
        private string name = "AuthModule_ODBC";
        private string description = "AuthModule_ODBC_desc";

        public AuthModule_ODBC()
        {
        }
        ~AuthModule_ODBC()
        {

        }

        //compulsory overrides
        public override string getName()
        {
            return this.name;
        }

        public override string getDescription()
        {
            return this.description;
        }

        public override AuthCode auth(Dictionary<string, string[]> values, out string[] logMessages)
        {
            // logMessages stays null unless an exception is caught.
            logMessages = null;

            try
            {

                using (OdbcConnection connection = new OdbcConnection("Driver=Microsoft Access Driver (*.mdb, *.accdb);Dbq=C:\\temp\\testusers.accdb"))
                {
                    connection.Open();
                    OdbcCommand command = connection.CreateCommand();
                    // ODBC binds "?" placeholders by position, so the "@username" name below plays
                    // no part in matching.
                    command.CommandText = "select * from users where username=?";
                    // A missing "user" key throws and ends in LDAP_AUTH_OTHER, and an empty array
                    // binds null.
                    command.Parameters.AddWithValue("@username", values["user"].FirstOrDefault());
                    OdbcDataReader myReader = command.ExecuteReader(CommandBehavior.SingleRow);
                    if (myReader.Read())
                    {
                        // Stays LDAP_AUTH_OTHER when the row has no "password" column.
                        AuthCode authCode = new AuthCode(CLDAPReturnCode.LDAP_AUTH_OTHER);
                        for (int i = 0; i < myReader.FieldCount; i++)
                        {
                            string fieldName = myReader.GetName(i);
                            switch (fieldName)
                            {
                                case "password":
                                    // An empty stored password always fails, even when the
                                    // supplied one is also empty.
                                    if (myReader[i].ToString() != "" && myReader[i].ToString() == values["password"].FirstOrDefault())
                                    {
                                        authCode = new AuthCode(CLDAPReturnCode.LDAP_SUCCESS);
                                    }
                                    else
                                    {
                                        authCode = new AuthCode(CLDAPReturnCode.LDAP_INVALID_CREDENTIALS);
                                    }
                                    break;
                                case "groups":
                                    // For example, "admin,users" becomes ["admin","users"];
                                    // entries are not trimmed.
                                    values["groups"] = myReader[i].ToString().Split(",".ToCharArray());
                                    break;
                                default:
                                    // Every other column needs the "userAttributeRequest" key to
                                    // exist, otherwise the lookup throws and the result is
                                    // LDAP_AUTH_OTHER.
                                    if (values["userAttributeRequest"].Contains(fieldName))
                                    {
                                        values[fieldName] = new[] { myReader[i].ToString() };
                                    }
                                    break;
                            }

                        }
                        return authCode;
                    }
                    // No row matched the username.
                    return new AuthCode(CLDAPReturnCode.LDAP_NO_SUCH_OBJECT);
                }
            }
            catch (Exception ex)
            {
                logMessages = new[] { ex.Message };
            }
            // Reached only after an exception.
            return new AuthCode(CLDAPReturnCode.LDAP_AUTH_OTHER);
        }
    }
}
