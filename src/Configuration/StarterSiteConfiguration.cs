using System.Configuration;
using System.Linq;
using System.Web;

namespace Melreza.WebStore.StarterSite.Runtime.Web.Configuration
{
  /// <summary>
  /// Reads the "melreza/starterSite" section. The two payment attributes are required. Every other
  /// attribute falls back to the default declared with it, except the store email address and
  /// display name, which have no default.
  /// </summary>
  public class StarterSiteConfiguration : ConfigurationSection
  {
    /// <summary>
    /// The name of the attribute of the default country code.
    /// </summary>
    private const string DefaultCountryCodeAttributeName = "defaultCountryCode";
    
    /// <summary>
    /// The name of the attribute of the order template code.
    /// </summary>
    private const string OrderTemplateCodeAttributeName = "orderTemplateCode";
    /// <summary>
    /// The name of the attribute of the contact template code.
    /// </summary>
    private const string ContactTemplateCodeAttributeName = "contactTemplateCode";
    /// <summary>
    /// The name of the attribute of the reset password template code.
    /// </summary>
    private const string ResetPasswordTemplateCodeAttributeName = "resetPasswordTemplateCode";
    /// <summary>
    /// Attribute name for the template code of the new-order email; it defaults to "NewOrder".
    /// </summary>
    private const string NewOrderEmailTemplateCodeAttributeName = "newOrderEmailTemplateCode";

    private const string NewOrderEmailTemplateCodeDefaultValue = "NewOrder";
    /// <summary>
    /// The name of the attribute of the category code that defines the carousel.
    /// </summary>
    private const string CarouselCategoryCodeAttributeName = "carouselCategoryCode";
    /// <summary>
    /// Attribute name for the code of the category shown on the home page; it defaults to "home".
    /// </summary>
    private const string HomeCategoryCodeAttributeName = "homeCategoryCode";
    /// <summary>
    /// The default value of the category code that defines the carousel.
    /// </summary>
    private const string DefaultCarouselCategoryCode = "carousel";
    private const string DefaultHomeCategoryCode = "home";
    /// <summary>
    /// The default value of the country code.
    /// </summary>
    private const string DefaultCountryCodeDefaultValue = "FR";
    /// <summary>
    /// The default value of the order template code.
    /// </summary>
    private const string OrderTemplateCodeDefaultValue = "ORDER";
    /// <summary>
    /// The default value of the contact template code.
    /// </summary>
    private const string ContactTemplateCodeDefaultValue = "CONTACT";
    /// <summary>
    /// The default value of the reset password template code.
    /// </summary>
    private const string ResetPasswordTemplateCodeDefaultValue = "RESETPASSWORD";

    
    /// <summary>
    /// Attribute names for the payment platform URL and identifier. Both are required, so the
    /// section does not load without them.
    /// </summary>
    private const string PaymentUrlAttributeName = "paymentUrl";
    private const string PaymentIdentifierAttributeName = "paymentIdentifier";
    /// <summary>
    /// The name of the attribute of the store email address used to send emails from 
    /// </summary>
    private const string storeEmailAddressAttributeName = "storeEmailAddress";
    
    /// <summary>
    /// The name of the attribute of the store email display name which will be displayed to receiver 
    /// </summary>
    private const string storeEmailDisplayNameAttributeName = "storeEmailDisplayName";

    /// <summary>
    /// Mono's configuration system does not enforce IsRequired, so a required attribute left out
    /// is reported here.
    /// </summary>
    protected override void PostDeserialize()
    {
      base.PostDeserialize();
      var missing = Properties.Cast<ConfigurationProperty>().FirstOrDefault(p => p.IsRequired && ElementInformation.Properties[p.Name].ValueOrigin != PropertyValueOrigin.SetHere);
      if (missing != null)
      {
        throw new ConfigurationErrorsException(string.Format("Required attribute '{0}' not found.", missing.Name));
      }
    }

    /// <summary>
    /// Gets or sets the payment platform identifier.
    /// </summary>
    /// <value>The payment platform identifier.</value>
    [ConfigurationProperty(PaymentIdentifierAttributeName, IsRequired = true)]
    public string PaymentIdentifier
    {
      get
      {
        return this[PaymentIdentifierAttributeName] as string;
      }
      set
      {
        this[PaymentIdentifierAttributeName] = value;
      }
    }

    /// <summary>
    /// Gets or sets the payment platform URL.
    /// </summary>
    /// <value>The payment platform URL.</value>
    [ConfigurationProperty(PaymentUrlAttributeName, IsRequired = true)]
    public string PaymentUrl
    {
      get
      {
        return this[PaymentUrlAttributeName] as string;
      }
      set
      {
        this[PaymentUrlAttributeName] = value;
      }
    }

    /// <summary>
    /// Gets or sets the category code that defines the carousel.
    /// </summary>
    /// <value>The category code that defines the carousel.</value>
    [ConfigurationProperty(CarouselCategoryCodeAttributeName, DefaultValue = DefaultCarouselCategoryCode, IsRequired = false)]
    public string CarouselCategoryCode
    {
      get
      {
        return this[CarouselCategoryCodeAttributeName] as string;
      }
      set
      {
        this[CarouselCategoryCodeAttributeName] = value;
      }
    }

    /// <summary>
    /// Category code for the home page. It defaults to "home" when the attribute is left out.
    /// </summary>
    [ConfigurationProperty(HomeCategoryCodeAttributeName, DefaultValue = DefaultHomeCategoryCode, IsRequired = false)]
    public string HomeCategoryCode
    {
      get
      {
        return this[HomeCategoryCodeAttributeName] as string;
      }
      set
      {
        this[HomeCategoryCodeAttributeName] = value;
      }
    }

    /// <summary>
    /// Gets or sets the country code.
    /// </summary>
    /// <value>The country code.</value>
    [ConfigurationProperty(DefaultCountryCodeAttributeName, DefaultValue = DefaultCountryCodeDefaultValue, IsRequired = false)]
    public string DefaultCountryCode
    {
      get
      {
        return this[DefaultCountryCodeAttributeName] as string;
      }
      set
      {
        this[DefaultCountryCodeAttributeName] = value;
      }
    }

    /// <summary>
    /// Gets or sets the order template code.
    /// </summary>
    /// <value>The order template code.</value>
    [ConfigurationProperty(OrderTemplateCodeAttributeName, DefaultValue = OrderTemplateCodeDefaultValue, IsRequired = false)]
    public string OrderTemplateCode
    {
      get
      {
        return this[OrderTemplateCodeAttributeName] as string;
      }
      set
      {
        this[OrderTemplateCodeAttributeName] = value;
      }
    }

    /// <summary>
    /// Gets or sets the contact template code.
    /// </summary>
    /// <value>The contact template code.</value>
    [ConfigurationProperty(ContactTemplateCodeAttributeName, DefaultValue = ContactTemplateCodeDefaultValue, IsRequired = false)]
    public string ContactTemplateCode
    {
      get
      {
        return this[ContactTemplateCodeAttributeName] as string;
      }
      set
      {
        this[ContactTemplateCodeAttributeName] = value;
      }
    }

    /// <summary>
    /// Template code for the new-order email. It defaults to "NewOrder".
    /// </summary>
    [ConfigurationProperty(NewOrderEmailTemplateCodeAttributeName, DefaultValue = NewOrderEmailTemplateCodeDefaultValue, IsRequired = false)]
    public string NewOrderEmailTemplateCode
    {
      get
      {
        return this[NewOrderEmailTemplateCodeAttributeName] as string;
      }
      set
      {
        this[NewOrderEmailTemplateCodeAttributeName] = value;
      }
    }

    /// <summary>
    /// Gets or sets the reset password template code.
    /// </summary>
    /// <value>The reset password template code.</value>
    [ConfigurationProperty(ResetPasswordTemplateCodeAttributeName, DefaultValue = ResetPasswordTemplateCodeDefaultValue, IsRequired = false)]
    public string ResetPasswordTemplateCode
    {
      get
      {
        return this[ResetPasswordTemplateCodeAttributeName] as string;
      }
      set
      {
        this[ResetPasswordTemplateCodeAttributeName] = value;
      }
    }

    /// <summary>
    /// Gets or sets the store email address.
    /// </summary>
    /// <value>The store email address.</value>
    [ConfigurationProperty(storeEmailAddressAttributeName, IsRequired = false)]
    public string EmailAddress
    {
      get
      {
        return this[storeEmailAddressAttributeName] as string;
      }

      set
      {
        this[storeEmailAddressAttributeName] = value;
      }
    }

    /// <summary>
    /// Gets or sets the email display name to send emails from the store
    /// The email display name that will be used to display the name to receiver of the email
    /// </summary>
    /// <value>The store email display name.</value>
    [ConfigurationProperty(storeEmailDisplayNameAttributeName, IsRequired = false)]
    public string EmailDisplayName
    {
      get
      {
        return this[storeEmailDisplayNameAttributeName] as string;
      }

      set
      {
        this[storeEmailDisplayNameAttributeName] = value;
      }
    }
  }
}
