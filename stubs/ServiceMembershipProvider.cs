// Stand-in for the maker's membership provider, which no registry serves: the store's users come
// from the store's data (see StoreData); its settings from the provider's configuration attributes.
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Web.Security;
using System.Xml.Linq;

namespace Melreza.WebStore.Client.Integration.Business.Registry
{
  public class ServiceMembershipProvider : MembershipProvider
  {
    private bool requiresUniqueEmail;
    private int minRequiredPasswordLength;
    private string passwordStrengthRegularExpression;

    public override void Initialize(string name, NameValueCollection config)
    {
      base.Initialize(name, config);
      requiresUniqueEmail = Convert.ToBoolean(config["requiresUniqueEmail"] ?? "true");
      minRequiredPasswordLength = Convert.ToInt32(config["minRequiredPasswordLength"] ?? "7");
      passwordStrengthRegularExpression = config["passwordStrengthRegularExpression"];
    }

    public override bool RequiresUniqueEmail { get { return requiresUniqueEmail; } }

    public override int MinRequiredPasswordLength { get { return minRequiredPasswordLength; } }

    public override string PasswordStrengthRegularExpression { get { return passwordStrengthRegularExpression; } }

    /// <summary>
    /// Names match whole and case-insensitively here, whereas SqlMembershipProvider's
    /// FindUsersByName accepts SQL LIKE wildcards such as %.
    /// </summary>
    public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords)
    {
      return FindUsers("name", usernameToMatch, pageIndex, pageSize, out totalRecords);
    }

    public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords)
    {
      return FindUsers("email", emailToMatch, pageIndex, pageSize, out totalRecords);
    }

    /// <summary>
    /// This stub ignores userIsOnline and sets every date to DateTime.MinValue. In the
    /// MembershipProvider contract, true updates the user's last-activity time.
    /// </summary>
    public override MembershipUser GetUser(string username, bool userIsOnline)
    {
      return FindUsers("name", username, 0, 1, out _).Cast<MembershipUser>().FirstOrDefault();
    }

    private MembershipUserCollection FindUsers(string attribute, string value, int pageIndex, int pageSize, out int totalRecords)
    {
      var found = StoreData.Load().Elements("user").Where(u => string.Equals((string)u.Attribute(attribute), value, StringComparison.OrdinalIgnoreCase)).ToList();
      totalRecords = found.Count;
      var users = new MembershipUserCollection();
      foreach (XElement u in found.Skip(pageIndex * pageSize).Take(pageSize))
      {
        users.Add(new MembershipUser(Name, (string)u.Attribute("name"), (Guid)u.Attribute("id"), (string)u.Attribute("email"), null, null, true, false, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue));
      }
      return users;
    }

    /// <summary>
    /// All of these throw NotSupportedException here. The stub therefore cannot validate passwords,
    /// create users or report the other password settings, all of which SqlMembershipProvider does.
    /// </summary>
    public override string ApplicationName { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
    public override bool EnablePasswordReset { get { throw new NotSupportedException(); } }
    public override bool EnablePasswordRetrieval { get { throw new NotSupportedException(); } }
    public override int MaxInvalidPasswordAttempts { get { throw new NotSupportedException(); } }
    public override int MinRequiredNonAlphanumericCharacters { get { throw new NotSupportedException(); } }
    public override int PasswordAttemptWindow { get { throw new NotSupportedException(); } }
    public override MembershipPasswordFormat PasswordFormat { get { throw new NotSupportedException(); } }
    public override bool RequiresQuestionAndAnswer { get { throw new NotSupportedException(); } }
    public override bool ChangePassword(string username, string oldPassword, string newPassword) { throw new NotSupportedException(); }
    public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer) { throw new NotSupportedException(); }
    public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status) { throw new NotSupportedException(); }
    public override bool DeleteUser(string username, bool deleteAllRelatedData) { throw new NotSupportedException(); }
    public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
    public override int GetNumberOfUsersOnline() { throw new NotSupportedException(); }
    public override string GetPassword(string username, string answer) { throw new NotSupportedException(); }
    public override MembershipUser GetUser(object providerUserKey, bool userIsOnline) { throw new NotSupportedException(); }
    public override string GetUserNameByEmail(string email) { throw new NotSupportedException(); }
    public override string ResetPassword(string username, string answer) { throw new NotSupportedException(); }
    public override bool UnlockUser(string userName) { throw new NotSupportedException(); }
    public override void UpdateUser(MembershipUser user) { throw new NotSupportedException(); }
    public override bool ValidateUser(string username, string password) { throw new NotSupportedException(); }
  }
}
