/*
 * Holds the site settings a run uses: page URLs, form field names, link texts, page messages, and
 * local upload and download folders, each with a built-in default that an XML settings file can
 * override. The main program creates one WebScript and calls InitializeWebScript, and only after
 * that reads the folders, host, domain and login URL, so the file's values take effect.
 * InitializeWebScript reads the file node by node and hands each start element to
 * ProcessXmlElement. That method matches the element name against the private name constants and
 * replaces the paired public field with the element's text. Elements with other names are ignored,
 * and settings absent from the file keep their defaults.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using SHDocVw;
using System.Xml;

namespace WebEcs
{
  /// <summary>
  /// Each setting is a public string field, and ProcessXmlElement is the only code here that
  /// changes it. A value read from the file is not checked, so an empty or wrong element replaces
  /// the default as it stands.
  /// </summary>
  public class WebScript
  {
    /// <summary>
    /// Fixed location of the settings file. When no file exists there, InitializeWebScript does
    /// nothing and every default stays.
    /// </summary>
    private const String MEDICAID_ME_SCRIPT_FILE = "c:\\norrimex\\ecs\\MedicaidMe\\MedicaidMeScript.ccs";

    /// <summary>
    /// Element names looked up in the settings file. Each constant is paired with one public field
    /// in ProcessXmlElement, and names must match exactly, case included.
    /// </summary>
    private const String SCRIPT_VERSION = "ScriptVersion";

    /// <summary>
    /// Version text from the settings file; stays "0" when the file has no such element.
    /// </summary>
    public String sVersion = "0";

    /// <summary>
    /// Element names for the two local folders.
    /// </summary>
    private const String UPLOAD_DIRECTORY = "UploadDirectory";
    private const String DOWNLOAD_DIRECTORY = "DownloadDirectory";

    /// <summary>
    /// The defaults end with a path separator. A value from the file is used exactly as written,
    /// and the main program creates each folder if it is missing and writes the download folder
    /// into the registry.
    /// </summary>
    public String sUploadDirectory = "c:\\norrimex\\ecs\\MedicaidMe\\Upload\\";
    public String sDownloadDirectory = "c:\\norrimex\\ecs\\MedicaidMe\\Download\\";

    /// <summary>
    /// Names of the elements that override the site settings below, one per field.
    /// </summary>
    private const String HOME_PAGE_URL = "HomePageUrl";
    private const String LOGIN_PAGE_URL = "LoginPageUrl";
    private const String LOGIN_PAGE_LINK = "LoginPageLink";
    private const String DOMAIN = "Domain";
    private const String HOST = "Host";
    private const String LOGIN_FORM_NAME = "LoginFormName";
    private const String USERNAME_EDITBOX = "UsernameEditBox";
    private const String PASSWORD_EDITBOX = "PasswordEditBox";
    private const String SUBMIT_BUTTON = "SubmitButton";
    private const String HIPAA_AGREEMENT_BUTTON = "HipaaAgreementButton";
    private const String LOGIN_FAILED_MESSAGE = "LoginFailedMessage";
    private const String LOGIN_INVALID_MESSAGE = "LoginInvalidMessage";
    private const String ACCOUNT_LOCKED_MESSAGE = "AccountLockedMessage";
    private const String CHANGE_PASSWORD_MESSAGE = "ChangePasswordMessage";
    private const String PASSWORD_CURRENT_EDITBOX = "PasswordCurrentEditBox";
    private const String PASSWORD_NEW_EDITBOX = "PasswordNewEditBox";
    private const String PASSWORD_CONFIRM_EDITBOX = "PasswordConfirmEditBox";
    private const String CHANGE_PASSWORD_BUTTON = "ChangePasswordButton";
    private const String PASSWORD_CHANGED_SUCCESS_MESSAGE = "PasswordChangedSuccessMessage";
    private const String PASSWORD_CHANGED_OK_BUTTON = "PasswordChangedOkButton";
    private const String FILE_EXCHANGE_LINK = "FileExchangeLink";
    private const String FILE_EXCHANGE_URL = "FileExchangeUrl";
    private const String UPLOAD_PAGE_LINK = "UploadPageLink";
    private const String UPLOAD_PAGE_URL = "UploadPageUrl";
    private const String UPLOAD_FILE_EDITBOX = "UploadFileEditBox";
    private const String UPLOAD_FILE_BUTTON = "UploadFileButton";
    private const String UPLOAD_SUCCESS_MESSAGE = "UploadSuccessMessage";
    private const String UPLOAD_FAILURE_MESSAGE = "UploadFailureMessage";
    private const String UPLOAD_SERVLET_URL = "UploadServletUrl";
    private const String DOWNLOAD_PAGE_LINK = "DownloadPageLink";
    private const String DOWNLOAD_PAGE_URL = "DownloadPageUrl";
    private const String REMITTANCE_PAGE_LINK = "RemittancePageLink";
    private const String REPORT_TYPE_DROPBOX = "ReportTypeDropBox";
    private const String USAGE_RADIO_BUTTON = "UsageRadioButton";
    private const String USAGE_SELECT_TESTING = "UsageSelectTesting";
    private const String USAGE_SELECT_PRODUCTION = "UsageSelectProduction";
    private const String SIGN_OUT_LINK = "SignOutLink";

    /// <summary>
    /// Defaults that last until a matching element in the settings file replaces them. The main
    /// program opens the site at the login URL and passes the host and domain to its trusted-site
    /// registry step.
    /// </summary>
    public String sHomePageUrl = "https://mainecare.maine.gov/";
    public String sLoginPageUrl = "https://mainecare.maine.gov/ProviderHomePage.aspx";
    public String sLoginPageLink = "Login";
    public String sDomain = "maine.gov";
    public String sHost = "mainecare";
    public String sLoginFormName = "aspnetForm";
    public String sUsernameEditBox = "ctl00$PlaceHolderCalendarNavigator$ctlTradingPartnerLogin$Login$userName";
    public String sPasswordEditBox = "ctl00$PlaceHolderCalendarNavigator$ctlTradingPartnerLogin$Login$password";
    public String sSubmitButton = "ctl00$PlaceHolderCalendarNavigator$ctlTradingPartnerLogin$Login$Submit_input";
    public String sHipaaAgreementButton = "ctl00$PlaceHolderLogin$ctlTradingPartnerLogin$ctl00$rwndLoginAgreement$C$btnAgreeAgreement";
    public String sLoginFailedMessage = "did not recognize either your Logon Name or Password";
    public String sLoginInvalidMessage = "Invalid username or password";
    public String sAccountLockedMessage = "Your account has been locked. Please contact administrator";
    public String sChangePasswordMessage = "Change Password";
    public String sPasswordCurrentEditBox = "ctl00$PlaceHolderMain$Webpart$TradingPartnerPasswordexpiration1$ctl00$ctlChangePassword$ChangePasswordContainerID$CurrentPassword";
    public String sPasswordNewEditBox = "ctl00$PlaceHolderMain$Webpart$TradingPartnerPasswordexpiration1$ctl00$ctlChangePassword$ChangePasswordContainerID$NewPassword";
    public String sPasswordConfirmEditBox = "ctl00$PlaceHolderMain$Webpart$TradingPartnerPasswordexpiration1$ctl00$ctlChangePassword$ChangePasswordContainerID$ConfirmNewPassword";
    public String sChangePasswordButton = "ctl00$PlaceHolderMain$Webpart$TradingPartnerPasswordexpiration1$ctl00$ctlChangePassword$ChangePasswordContainerID$ChangePasswordPushButton_input";
    public String sPasswordChangedSuccessMessage = "Your Password has been changed Successfully.";
    public String sPasswordChangedOkButton = "ctl00$PlaceHolderMain$Webpart$TradingPartnerPasswordexpiration1$ctl00$ctlChangePassword$SuccessContainerID$ContinuePushButton";
    public String sFileExchangeLink = "File Exchange";
    public String sFileExchangeUrl = "https://mainecare.maine.gov/Providerdefault.aspx";
    public String sUploadPageLink = "X12 Upload";
    public String sUploadPageUrl = "https://mainecare.maine.gov/Provider/FileUpload.aspx";
    public String sUploadFileEditBox = "ctl00_PlaceHolderMain_Webpart_FileUploadControl1_fpUploadfile0";
    public String sUploadFileButton = "ctl00$PlaceHolderMain$Webpart$FileUploadControl1$btnUpload";
    public String sUploadSuccessMessage = "File upload successful";
    public String sUploadFailureMessage = "File upload failed";
    public String sUploadServletUrl = "https://mainecare.maine.gov/xjUpload/XJDSUploadServlet";
    public String sDownloadPageLink = "Claim (837)";
    public String sDownloadPageUrl = "https://mainecare.maine.gov/xjDownload/xjDatasetForm.screenSec";
    public String sRemittancePageLink = "Finance (835, 820)";
    public String sReportTypeDropBox = "datasetType";
    public String sUsageRadioButton = "usage";
    public String sUsageSelectTesting = "T";
    public String sUsageSelectProduction = "P";
    public String sSignOutLink = "Sign Out";

    /// <summary>
    /// Leaves every field at its default; InitializeWebScript must be called to apply the settings
    /// file.
    /// </summary>
    public WebScript()
    {
    }

    /// <summary>
    /// Applies the settings file when it exists. The using block closes the reader even when
    /// parsing throws, and malformed XML throws out of this method to the caller. When an element
    /// appears twice, the later one wins, because each match overwrites the field.
    /// </summary>
    public void InitializeWebScript()
    {
      if (File.Exists(MEDICAID_ME_SCRIPT_FILE))
      {
        using (XmlTextReader xtrReader = new XmlTextReader(MEDICAID_ME_SCRIPT_FILE))
        {
          // Moves onto the file's first node and passes over it without checking its name, so a
          // setting placed as the very first node is never applied.
          xtrReader.Read();

          while (xtrReader.Read())
          {
            // IsStartElement first skips whitespace, comments and processing instructions, then
            // tests for a start tag. Each element therefore reaches ProcessXmlElement positioned
            // on its start tag, while text and end tags are passed over.
            if (xtrReader.IsStartElement())
            {
              ProcessXmlElement(xtrReader);
            }
          }
        }
      }
    }

    /// <summary>
    /// Tests the current element's name against each constant in turn. On a match it moves into the
    /// element and reads its text into the paired field. Example: for
    /// &lt;Host&gt;portal&lt;/Host&gt;, Read moves to the text node, ReadString returns "portal"
    /// and leaves the reader on &lt;/Host&gt;. That end tag's name equals only the check already
    /// passed, so no later branch fires and the loop's next Read goes on from there.
    /// </summary>
    public void ProcessXmlElement(XmlTextReader xtrReader)
    {
      if (xtrReader.Name == SCRIPT_VERSION)
      {
        xtrReader.Read();
        sVersion = xtrReader.ReadString();
      }
      // The folder values replace the defaults as read, with no separator added; the main program
      // creates each folder if it is missing.
      if (xtrReader.Name == UPLOAD_DIRECTORY)
      {
        xtrReader.Read();
        sUploadDirectory = xtrReader.ReadString();
      }
      if (xtrReader.Name == DOWNLOAD_DIRECTORY)
      {
        xtrReader.Read();
        sDownloadDirectory = xtrReader.ReadString();
      }
      if (xtrReader.Name == HOME_PAGE_URL)
      {
        xtrReader.Read();
        sHomePageUrl = xtrReader.ReadString();
      }
      // The login URL is the first page the main program opens, after the folders exist and the
      // registry settings are in place.
      if (xtrReader.Name == LOGIN_PAGE_URL)
      {
        xtrReader.Read();
        sLoginPageUrl = xtrReader.ReadString();
      }
      if (xtrReader.Name == LOGIN_PAGE_LINK)
      {
        xtrReader.Read();
        sLoginPageLink = xtrReader.ReadString();
      }
      if (xtrReader.Name == DOMAIN)
      {
        xtrReader.Read();
        sDomain = xtrReader.ReadString();
      }
      // The host and the domain are passed together to the trusted-site registry step in the main
      // program, so each takes effect only as part of that pair.
      if (xtrReader.Name == HOST)
      {
        xtrReader.Read();
        sHost = xtrReader.ReadString();
      }
      if (xtrReader.Name == LOGIN_FORM_NAME)
      {
        xtrReader.Read();
        sLoginFormName = xtrReader.ReadString();
      }
      if (xtrReader.Name == USERNAME_EDITBOX)
      {
        xtrReader.Read();
        sUsernameEditBox = xtrReader.ReadString();
      }
      if (xtrReader.Name == PASSWORD_EDITBOX)
      {
        xtrReader.Read();
        sPasswordEditBox = xtrReader.ReadString();
      }
      if (xtrReader.Name == SUBMIT_BUTTON)
      {
        xtrReader.Read();
        sSubmitButton = xtrReader.ReadString();
      }
      if (xtrReader.Name == HIPAA_AGREEMENT_BUTTON)
      {
        xtrReader.Read();
        sHipaaAgreementButton = xtrReader.ReadString();
      }
      if (xtrReader.Name == LOGIN_FAILED_MESSAGE)
      {
        xtrReader.Read();
        sLoginFailedMessage = xtrReader.ReadString();
      }
      if (xtrReader.Name == LOGIN_INVALID_MESSAGE)
      {
        xtrReader.Read();
        sLoginInvalidMessage = xtrReader.ReadString();
      }
      if (xtrReader.Name == ACCOUNT_LOCKED_MESSAGE)
      {
        xtrReader.Read();
        sAccountLockedMessage = xtrReader.ReadString();
      }
      if (xtrReader.Name == CHANGE_PASSWORD_MESSAGE)
      {
        xtrReader.Read();
        sChangePasswordMessage = xtrReader.ReadString();
      }
      if (xtrReader.Name == PASSWORD_CURRENT_EDITBOX)
      {
        xtrReader.Read();
        sPasswordCurrentEditBox = xtrReader.ReadString();
      }
      if (xtrReader.Name == PASSWORD_NEW_EDITBOX)
      {
        xtrReader.Read();
        sPasswordNewEditBox = xtrReader.ReadString();
      }
      if (xtrReader.Name == PASSWORD_CONFIRM_EDITBOX)
      {
        xtrReader.Read();
        sPasswordConfirmEditBox = xtrReader.ReadString();
      }
      if (xtrReader.Name == CHANGE_PASSWORD_BUTTON)
      {
        xtrReader.Read();
        sChangePasswordButton = xtrReader.ReadString();
      }
      if (xtrReader.Name == PASSWORD_CHANGED_SUCCESS_MESSAGE)
      {
        xtrReader.Read();
        sPasswordChangedSuccessMessage = xtrReader.ReadString();
      }
      if (xtrReader.Name == PASSWORD_CHANGED_OK_BUTTON)
      {
        xtrReader.Read();
        sPasswordChangedOkButton = xtrReader.ReadString();
      }
      if (xtrReader.Name == FILE_EXCHANGE_LINK)
      {
        xtrReader.Read();
        sFileExchangeLink = xtrReader.ReadString();
      }
      if (xtrReader.Name == FILE_EXCHANGE_URL)
      {
        xtrReader.Read();
        sFileExchangeUrl = xtrReader.ReadString();
      }
      if (xtrReader.Name == UPLOAD_PAGE_LINK)
      {
        xtrReader.Read();
        sUploadPageLink = xtrReader.ReadString();
      }
      if (xtrReader.Name == UPLOAD_PAGE_URL)
      {
        xtrReader.Read();
        sUploadPageUrl = xtrReader.ReadString();
      }
      if (xtrReader.Name == UPLOAD_FILE_EDITBOX)
      {
        xtrReader.Read();
        sUploadFileEditBox = xtrReader.ReadString();
      }
      if (xtrReader.Name == UPLOAD_FILE_BUTTON)
      {
        xtrReader.Read();
        sUploadFileButton = xtrReader.ReadString();
      }
      if (xtrReader.Name == UPLOAD_SUCCESS_MESSAGE)
      {
        xtrReader.Read();
        sUploadSuccessMessage = xtrReader.ReadString();
      }
      if (xtrReader.Name == UPLOAD_FAILURE_MESSAGE)
      {
        xtrReader.Read();
        sUploadFailureMessage = xtrReader.ReadString();
      }
      if (xtrReader.Name == UPLOAD_SERVLET_URL)
      {
        xtrReader.Read();
        sUploadServletUrl = xtrReader.ReadString();
      }
      if (xtrReader.Name == DOWNLOAD_PAGE_LINK)
      {
        xtrReader.Read();
        sDownloadPageLink = xtrReader.ReadString();
      }
      if (xtrReader.Name == DOWNLOAD_PAGE_URL)
      {
        xtrReader.Read();
        sDownloadPageUrl = xtrReader.ReadString();
      }
      if (xtrReader.Name == REMITTANCE_PAGE_LINK)
      {
        xtrReader.Read();
        sRemittancePageLink = xtrReader.ReadString();
      }
      if (xtrReader.Name == REPORT_TYPE_DROPBOX)
      {
        xtrReader.Read();
        sReportTypeDropBox = xtrReader.ReadString();
      }
      if (xtrReader.Name == USAGE_RADIO_BUTTON)
      {
        xtrReader.Read();
        sUsageRadioButton = xtrReader.ReadString();
      }
      if (xtrReader.Name == USAGE_SELECT_TESTING)
      {
        xtrReader.Read();
        sUsageSelectTesting = xtrReader.ReadString();
      }
      if (xtrReader.Name == USAGE_SELECT_PRODUCTION)
      {
        xtrReader.Read();
        sUsageSelectProduction = xtrReader.ReadString();
      }
      // Last check in the chain. There is no final else, so an element that matches none of the
      // names leaves every field as it was.
      if (xtrReader.Name == SIGN_OUT_LINK)
      {
        xtrReader.Read();
        sSignOutLink = xtrReader.ReadString();
      }
    }
  }
}
