/*
 * Builds a PKCS#10 certificate signing request with the Windows CertEnroll COM library from the
 * choices on this form, shows it in the text box and writes it to a file. On load the form lists
 * the available cryptographic providers and remembers where two named ones sit in the list, then
 * applies the defaults for the checked certificate type. Each certificate-type radio button
 * reapplies its own defaults when it becomes checked. The create button validates the file name
 * and reference, copies the form into a CertEnrollParameters object, creates a new private key
 * from it and builds a request whose subject ends in the reference. Back shows the parent form
 * again, and the parent is closed when this form closes.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Windows;
using System.IO;
using CERTENROLLLib;

namespace CertForm
{
    public partial class CertificateEnroll : Form
    {
        /// <summary>
        /// Form that Back shows again and that is closed along with this one; when it is null, Back
        /// does nothing and closing affects only this form.
        /// </summary>
        private Form parentForm;
        /// <summary>
        /// The header and trailer lines wrap the Base64 request text into a PEM-style block before
        /// it is displayed and saved.
        /// </summary>
        private string certHeader = "-----BEGIN NEW CERTIFICATE REQUEST-----";
        private string certTrailer = "-----END NEW CERTIFICATE REQUEST-----";
        private const int CC_DEFAULTCONFIG = 0;
        private const int CC_UIPICKCONFIG = 0x1;
        private const int CR_IN_BASE64 = 0x1;
        private const int CR_IN_FORMATANY = 0;
        private const int CR_IN_PKCS10 = 0x100;
        private const int CR_DISP_ISSUED = 0x3;
        private const int CR_DISP_UNDER_SUBMISSION = 0x5;
        private const int CR_OUT_BASE64 = 0x1;
        private const int CR_OUT_CHAIN = 0x100;
        /// <summary>
        /// Both indices stay -1 until getAllProviders finds the matching provider; assigning -1 to
        /// CSPList.SelectedIndex clears the selection, which leaves CSPList.Text empty.
        /// </summary>
        private int msRSAChannelIndex = -1;
        private int msDefaultIndex = -1;
        /// <summary>
        /// Subject name prefix that uses ';' between components; the click handler appends the
        /// trimmed reference number as the common name value.
        /// </summary>
        private const string certDNPrefix = "C=CA;S=ON;L=Toronto;O=OLIS;OU=MELDETRA;E=test@agency.example;CN=";

        /// <summary>
        /// Plain get/set over parentForm; it has the same name as Control.Parent, so uses of Parent
        /// inside this class reach this property rather than the control's container.
        /// </summary>
        public System.Windows.Forms.Form Parent
        {
            get { return parentForm; }
            set { parentForm = value; }
        }

        private System.ComponentModel.IContainer components = null;

        public CertificateEnroll()
        {
            InitializeComponent();
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// Validation runs first and shows its own messages, and nothing is created if it fails.
        /// The COM objects are then built up in a fixed order: provider list, private key, PKCS#10
        /// object from that key, extensions and subject, and last the enrollment object that
        /// encodes the request.
        /// </summary>
        private void createRequestButton_Click(object sender, EventArgs e)
        {
            if (isUserSelectionsValid())
            {
                CX509CertificateRequestPkcs10 objPkcs10 =
                    new CX509CertificateRequestPkcs10();
                CX509PrivateKey objPrivateKey = new CX509PrivateKey();
                CCspInformation objCsp = new CCspInformation();
                CCspInformations objCsps = new CCspInformations();
                CX500DistinguishedName objDN = new CX500DistinguishedName();
                CX509Enrollment objCertEnroll = new CX509Enrollment();
                CObjectIds objObjectIds = new CObjectIds();
                CObjectId objObjectId = new CObjectId();
                CX509ExtensionKeyUsage objExtKeyUsage =
                    new CX509ExtensionKeyUsage();
                CX509ExtensionEnhancedKeyUsage objExtEnhancedKeyUsage =
                    new CX509ExtensionEnhancedKeyUsage();
                // Only reads controls, so it is called before the try block.
                CertEnrollParameters certParas =
                    getAllParasFromUI();
                try
                {                    
                    // Cleared first, so a failure before the request is built leaves the box empty
                    // instead of showing an older request.
                    requestText.Text = string.Empty;
                    objPrivateKey.KeyUsage =
                        X509PrivateKeyUsageFlags.XCN_NCRYPT_ALLOW_ALL_USAGES;

                    // The provider is looked up by the name shown in the list; an exception here
                    // or in any later step is reported by the catch block, and no file is written.
                    objCsp.InitializeFromName(certParas.CSPName);
                    objCsps.Add(objCsp);

                    // KeySize is always 2048 here, because getAllParasFromUI sets it and the form
                    // offers no choice.
                    objPrivateKey.Length = certParas.KeySize;
                    objPrivateKey.KeySpec = certParas.KeySpec;
                    // True places the key in the computer's key store instead of the user's; the
                    // request context below is chosen from the same checkbox, so the two always
                    // agree.
                    objPrivateKey.MachineContext = certParas.LocalMachineStore;
                    objPrivateKey.ExportPolicy = certParas.ExportPolicy;                    
                    objPrivateKey.CspInformations = objCsps;
                    
                    // Create generates the key pair at this point, so each click makes a new key,
                    // even when a later step then fails.
                    objPrivateKey.Create();
                    
                    // With an empty template name the request is built from the key alone, and its
                    // extensions are added by hand below.
                    objPkcs10.InitializeFromPrivateKey
                        (useLocalstoreCheck.Checked ? 
                        X509CertificateEnrollmentContext.ContextMachine :
                        X509CertificateEnrollmentContext.ContextUser, 
                        objPrivateKey, 
                        "");

                    //EXTENDED KEY USAGE for OID
                    objExtKeyUsage.InitializeEncode(
                    X509KeyUsageFlags.XCN_CERT_DIGITAL_SIGNATURE_KEY_USAGE
                    | X509KeyUsageFlags.XCN_CERT_NON_REPUDIATION_KEY_USAGE
                    | X509KeyUsageFlags.XCN_CERT_KEY_ENCIPHERMENT_KEY_USAGE
                    | X509KeyUsageFlags.XCN_CERT_DATA_ENCIPHERMENT_KEY_USAGE);
                    // The same four key usage bits are encoded for both certificate types.
                    objPkcs10.X509Extensions.Add((CX509Extension)objExtKeyUsage);

                    // The extended key usage extension carries exactly one OID, the one that
                    // getAllParasFromUI picked from the certificate type.
                    objObjectId.InitializeFromValue(certParas.UsageOID);
                    objObjectIds.Add(objObjectId);
                    objExtEnhancedKeyUsage.InitializeEncode(objObjectIds);
                    objPkcs10.X509Extensions.Add
                        ((CERTENROLLLib.CX509Extension)objExtEnhancedKeyUsage);

                    // With reference "  12345 " the common name becomes 12345; validX509String has
                    // already rejected the characters that would split or alter the name string.
                    objDN.Encode(certDNPrefix + referenceText.Text.Trim(), 
                        X500NameFlags.XCN_CERT_NAME_STR_NONE);
                    objPkcs10.Subject = objDN;
                    objCertEnroll.InitializeFromRequest(objPkcs10);
                    // The Base64 result has no header lines, so they are added when it is
                    // displayed.
                    string strRequest = objCertEnroll.CreateRequest(
                        EncodingType.XCN_CRYPT_STRING_BASE64);
                    requestText.Text = Environment.NewLine + certHeader +
                        Environment.NewLine
                        + strRequest
                        + certTrailer + Environment.NewLine;
                    // Exceptions from saveToFile, such as an unwritable path, land in the catch
                    // below; by then the request is already shown in the box.
                    saveToFile(certParas.CertFileName, requestText.Text);                    
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Create Request failed."
                        + Environment.NewLine + ex.Message);
                }
            }

        }

        /// <summary>
        /// File.Create replaces any existing file at the path. Exceptions are not caught here, and
        /// the success message appears only after Write returns.
        /// </summary>
        private void saveToFile(string filePath, string fileContent)
        {
            // Create a file to write to.
            using (FileStream fs = File.Create(filePath))
            {
                //convert string to UTF-8 encoding
                Byte[] strContent = new UTF8Encoding(true).GetBytes(fileContent);
                fs.Write(strContent, 0, strContent.Length);
                MessageBox.Show("Certificate Request has been saved to:" + filePath);
            }
        }

        /// <summary>
        /// Default values for CSR types(1. regular; 2. SSL/TLS)
        /// </summary>
        private void setDefaultParas()
        {
            // These are the same settings that certType1_CheckedChanged and
            // certType2_CheckedChanged apply; a change to either set of defaults has to be made in
            // both places.
            if (certType1.Checked) //default for Regular
            {
                extendedKeyUsage.SelectedIndex = 0;
                // Relies on getAllProviders having run first; before that the index is -1 and the
                // list selection is cleared.
                CSPList.SelectedIndex = msDefaultIndex;
                keySpec1.Checked = false;
                keySpec2.Checked = true;
                exportableCheck.Checked = false;
                useLocalstoreCheck.Checked = true;                
            }
            else if (certType2.Checked) // default for SSL/TLS
            {
                // Index 1 is "Server Authentication" in the item order set in InitializeComponent;
                // the two must stay in step.
                extendedKeyUsage.SelectedIndex = 1;
                CSPList.SelectedIndex = msRSAChannelIndex;
                keySpec2.Checked = false;
                keySpec1.Checked = true;
                exportableCheck.Checked = false;
                useLocalstoreCheck.Checked = true;                
            }
        }

        /// <summary>
        /// Reads every option from the form into one parameters object. KeySize is fixed at 2048.
        /// CertType, CSPType, HashAlgorithm, UseExistingKeySet and KeyExportable are left unset.
        /// </summary>
        private CertEnrollParameters getAllParasFromUI()
        {
            CertEnrollParameters allParas = new CertEnrollParameters();
            allParas.KeySize = 2048;
            allParas.CertFileName = fileNameText.Text;

            //Certificate Type
            if (certType1.Checked)
            {
                allParas.UsageOID = "1.3.6.1.5.5.7.3.2"; //for client authentication
            }
            else if (certType2.Checked)
            {
                allParas.UsageOID = "1.3.6.1.5.5.7.3.1"; //for server authentication
            }

            //CSP
            allParas.CSPName = CSPList.Text;

            //Key_Spec
            if (keySpec2.Checked)
            {
                allParas.KeySpec = 
                    CERTENROLLLib.X509KeySpec.XCN_AT_SIGNATURE;
            }
            else if (keySpec1.Checked)
            {
                allParas.KeySpec = 
                    CERTENROLLLib.X509KeySpec.XCN_AT_KEYEXCHANGE;
            }

            //Use Local Computer certificate store option
            if (useLocalstoreCheck.Checked)
            {
                allParas.LocalMachineStore = true;
            }
            else
            {
                allParas.LocalMachineStore = false;
            }

            //Mark keys as exportable
            if (exportableCheck.Checked)
            {
                allParas.ExportPolicy =
                    CERTENROLLLib.X509PrivateKeyExportFlags.XCN_NCRYPT_ALLOW_EXPORT_FLAG;
            }
            else
            {
                allParas.ExportPolicy =
                    CERTENROLLLib.X509PrivateKeyExportFlags.XCN_NCRYPT_ALLOW_EXPORT_NONE;
            }

            return allParas;
        }

        /// <summary>
        /// Both checks always run, so when both fields are bad the user sees two messages in turn.
        /// The result is true only when the file name has non-space text and the reference is
        /// non-blank and free of the four rejected characters.
        /// </summary>
        private bool isUserSelectionsValid()
        {
            bool isValid = true;

            //check file name
            if (string.IsNullOrWhiteSpace(fileNameText.Text))
            {
                MessageBox.Show("Please enter a file name.");
                isValid = false;                
            }

            // check reference string validation
            if (string.IsNullOrWhiteSpace(referenceText.Text) ||
                !validX509String(referenceText.Text))
            {
                // The same message covers a blank reference and one containing a rejected
                // character.
                MessageBox.Show("Please enter a reference number.\nThis unique number is provided by eHealth.");
                isValid = false;                
            }            

            return isValid;
        }

        /// <summary>
        /// Order matters: getAllProviders must fill the list and set both indices before
        /// setDefaultParas selects by them. The extendedKeyUsage index set here is overwritten by
        /// setDefaultParas whenever a certificate type is checked.
        /// </summary>
        private void CertificateEnroll_Load(object sender, EventArgs e)
        {
            extendedKeyUsage.SelectedIndex = 0;
            //list all security providers
            getAllProviders();

            //default selections
            setDefaultParas();
        }

        /// <summary>
        /// Lists every available security provider in CSPList and keeps the index of the default
        /// (Base) and of the SSL/TLS (RSA SChannel) provider. A provider that is not offered leaves
        /// its index at -1.
        /// </summary>
        private void getAllProviders()
        {
            // AddAvailableCsps enumerates the providers installed on this machine. Items.Add
            // returns the position of each new entry, and that position is recorded for the two
            // providers matched by exact name. Calling this a second time would append duplicates
            // and move the indices to the later copies.
            CCspInformations objCsps = new CCspInformations();
            objCsps.AddAvailableCsps();
            foreach (CCspInformation objCsp in objCsps)
            {
                int index = CSPList.Items.Add(objCsp.Name);
                if (objCsp.Name == "Microsoft Base Cryptographic Provider v1.0")
                {
                    msDefaultIndex = index;
                }
                else if (objCsp.Name == "Microsoft RSA SChannel Cryptographic Provider")
                {
                    msRSAChannelIndex = index;
                }
            }
        }

        /// <summary>
        /// check if input string has no special characters(,+\;)                       
        /// </summary>
        /// <param name="sSource"></param>
        /// <returns></returns>
        private bool validX509String(string sSource)
        {
            // Example: "ABC-123" gives true, "ABC;123" gives false. An empty string passes here,
            // so callers check for blanks separately.
            bool isValid = false;

            //Support all but ,+\; only.
            if (sSource.IndexOf(',', 0) == -1 && //if X500CommonName does not contain ','
                sSource.IndexOf(';', 0) == -1 && //if X500CommonName does not contain ';'
                sSource.IndexOf('+', 0) == -1 && //if X500CommonName does not contain '+'                
                sSource.IndexOf('\\', 0) == -1)//if X500CommonName does not contain '\'
            {
                isValid = true;
            }

            return isValid;
        }

        /// <summary>
        /// The reference must be non-empty and pass validX509String before the file name is
        /// checked, so at most one message is shown. Unlike isUserSelectionsValid, a reference made
        /// only of spaces passes the empty-string test here.
        /// </summary>
        private bool validateRequest()
        {
            bool isOK = true;
            if (referenceText.Text != null && referenceText.Text != string.Empty
                && validX509String(referenceText.Text))
            {
                if (fileNameText.Text == null || 
                    fileNameText.Text.Trim() == string.Empty)
                {
                    MessageBox.Show("Please enter a valid file name.");
                    isOK = false;
                }
            }
            else
            {
                MessageBox.Show("Please enter a reference number.\nThis unique number is provided by eHealth.");
                isOK = false;
            }

            return isOK;
        }

        /// <summary>
        /// WriteAllText overwrites an existing file. Any exception is shown as a message and not
        /// rethrown, so the caller gets no sign that the write failed.
        /// </summary>
        private void writeFileData(string fileName, string data)
        {
            try
            {
                System.IO.File.WriteAllText(fileName, data);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// When the selection moves, both radio buttons raise CheckedChanged, one for the button
        /// cleared and one for the button set; the Checked test makes only the newly checked button
        /// apply its defaults.
        /// </summary>
        private void certType1_CheckedChanged(object sender, EventArgs e)
        {
            if (certType1.Checked) //default for Regular
            {
                extendedKeyUsage.SelectedIndex = 0;
                CSPList.SelectedIndex = msDefaultIndex;
                keySpec1.Checked = false;
                keySpec2.Checked = true;
                exportableCheck.Checked = false;
                useLocalstoreCheck.Checked = true;
            }
        }

        private void certType2_CheckedChanged(object sender, EventArgs e)
        {
            if (certType2.Checked)
            {                
                extendedKeyUsage.SelectedIndex = 1;
                CSPList.SelectedIndex = msRSAChannelIndex;
                keySpec2.Checked = false;                
                keySpec1.Checked = true;
                exportableCheck.Checked = false;
                useLocalstoreCheck.Checked = true;                
            }            
        }

        /// <summary>
        /// Closing this form also closes the parent form, if one was set.
        /// </summary>
        private void CertificateEnroll_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (Parent != null)
            {
                Parent.Close();
            }
        }

        /// <summary>
        /// Runs each time focus leaves the reference box and overwrites any file name typed before.
        /// For example, reference " 12345 " gives c:\CSR_12345.txt, and a blank reference gives
        /// c:\CSR_.txt.
        /// </summary>
        private void referenceText_Leave(object sender, EventArgs e)
        {
            fileNameText.Text = "c:\\CSR_" + referenceText.Text.Trim() + ".txt";
        }      

        /// <summary>
        /// Hides the form rather than closing it, so the entered values are kept and FormClosed
        /// does not run; without a parent the button does nothing.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            if (Parent!=null)
            {
                Parent.Show();
                this.Hide();
            }
        }

    }

    /// <summary>
    /// Property bag that getAllParasFromUI fills and the click handler reads; the setters store
    /// values without checks, and string properties that are never set stay null.
    /// </summary>
    public class CertEnrollParameters
    {
        private string m_CertType;
        private string m_UsageOID;
        private string m_CSPName;
        private string m_CSPType;
        private int m_KeySize;
        private X509KeySpec m_KeySpec;
        private string m_HashAlgorithm;
        private bool m_UseExistingKeySet;
        private bool m_KeyExportable;
        private string m_CertFileName;
        private bool m_LocalMachineStore;
        private X509PrivateKeyExportFlags m_ExportPolicy;

        public string CertType
        {
            get { return m_CertType; }
            set { m_CertType = value; }
        }

        public string UsageOID
        {
            get { return m_UsageOID; }
            set { m_UsageOID = value; }
        }

        public string CSPName
        {
            get { return m_CSPName; }
            set { m_CSPName = value; }
        }

        public string CSPType
        {
            get { return m_CSPType; }
            set { m_CSPType = value; }
        }

        public int KeySize
        {
            get { return m_KeySize; }
            set { m_KeySize = value; }
        }

        public X509KeySpec KeySpec
        {
            get { return m_KeySpec; }
            set { m_KeySpec = value; }
        }

        public string HashAlgorithm
        {
            get { return m_HashAlgorithm; }
            set { m_HashAlgorithm = value; }
        }

        public bool UseExistingKeySet
        {
            get { return m_UseExistingKeySet; }
            set { m_UseExistingKeySet = value; }
        }

        public bool KeyExportable
        {
            get { return m_KeyExportable; }
            set { m_KeyExportable = value; }
        }

        public string CertFileName
        {
            get { return m_CertFileName; }
            set { m_CertFileName = value; }
        }

        public bool LocalMachineStore
        {
            get { return m_LocalMachineStore; }
            set { m_LocalMachineStore = value; }
        }

        public X509PrivateKeyExportFlags ExportPolicy
        {
            get { return m_ExportPolicy; }
            set { m_ExportPolicy = value; }
        }
    }
}
