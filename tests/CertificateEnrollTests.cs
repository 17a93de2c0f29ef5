/*
 * Opens a CertificateEnroll form for each test, finds its controls by name, sets their values or
 * clicks its buttons, and checks the form's state, the saved file and the PKCS#10 request it
 * builds. The constructor gives each test a fresh form and a fresh temporary folder, and Dispose
 * removes both. Clicks that may raise modal message boxes go through closeMessageBoxes, which
 * closes the boxes from a timer and returns their text, so a test never waits for a user. The
 * request text is parsed back with BouncyCastle to check its signature, key size, subject and
 * extended key usage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Pkcs;
using Xunit;

namespace CertForm.Tests
{
    /// <summary>
    /// Drives the form as Program starts it. All tests stay in this one class, so Windows Forms
    /// is never used from two tests at once.
    /// </summary>
    public class CertificateEnrollTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so every test starts from a
        /// newly constructed form with its defaults.
        /// </summary>
        private CertificateEnroll form = new CertificateEnroll();
        /// <summary>
        /// A random folder name under the temporary path keeps the request files of one test apart
        /// from those of other tests and earlier runs.
        /// </summary>
        private string tempFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public CertificateEnrollTests()
        {
            Directory.CreateDirectory(tempFolder);
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
            // The recursive delete also removes any request files a test wrote.
            Directory.Delete(tempFolder, true);
        }

        private T find<T>(string name) where T : Control
        {
            // The search includes nested controls, and Single throws when no control or more than
            // one control has the name, so a renamed control makes the test fail.
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Runs the action and closes every message box it shows, returning what they said.
        /// </summary>
        private List<string> closeMessageBoxes(Action action)
        {
            List<string> messages = new List<string>();
            Timer timer = new Timer();
            timer.Interval = 100;
            // A message box is modal, so action does not return until the box closes; the timer
            // still ticks every 100 ms on the UI thread inside the box's message loop, reads the
            // text from the box form's private field msgbox_text by reflection, and closes the
            // box.
            timer.Tick += (sender, e) =>
            {
                // ToList takes a copy first, because closing a box changes Application.OpenForms
                // while it is being enumerated.
                foreach (Form box in Application.OpenForms.Cast<Form>()
                    .Where(openForm => openForm.GetType().Name == "MessageBoxForm").ToList())
                {
                    messages.Add((string)box.GetType().GetField("msgbox_text",
                        BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                    box.Close();
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                // Disposing the timer in finally stops it even when the action throws, so it
                // cannot close boxes belonging to a later test.
                timer.Dispose();
            }
            return messages;
        }

        private List<string> createRequest(string reference, string fileName)
        {
            find<TextBox>("referenceText").Text = reference;
            find<TextBox>("fileNameText").Text = fileName;
            return closeMessageBoxes(() => find<Button>("createRequestButton").PerformClick());
        }

        [Fact]
        public void StartListsProvidersAndSelectsClientDefaults()
        {
            ComboBox csps = find<ComboBox>("CSPList");
            Assert.Contains("Microsoft RSA SChannel Cryptographic Provider", csps.Items.Cast<string>());
            Assert.Equal("Microsoft Base Cryptographic Provider v1.0", csps.Text);
            Assert.Equal("Client Authentication", find<ComboBox>("extendedKeyUsage").Text);
            Assert.True(find<RadioButton>("keySpec2").Checked);
            Assert.True(find<CheckBox>("useLocalstoreCheck").Checked);
            Assert.False(find<CheckBox>("exportableCheck").Checked);
        }

        [Fact]
        public void CertificateTypeSwitchesItsDefaults()
        {
            find<RadioButton>("certType2").Checked = true;
            Assert.Equal("Server Authentication", find<ComboBox>("extendedKeyUsage").Text);
            Assert.Equal("Microsoft RSA SChannel Cryptographic Provider", find<ComboBox>("CSPList").Text);
            Assert.True(find<RadioButton>("keySpec1").Checked);

            find<RadioButton>("certType1").Checked = true;
            Assert.Equal("Client Authentication", find<ComboBox>("extendedKeyUsage").Text);
            Assert.Equal("Microsoft Base Cryptographic Provider v1.0", find<ComboBox>("CSPList").Text);
            Assert.True(find<RadioButton>("keySpec2").Checked);
        }

        [Fact]
        public void LeavingReferenceSuggestsFileName()
        {
            find<TextBox>("referenceText").Text = " 12345 ";
            // The handler is called by reflection because Leave is raised only when focus moves;
            // the reference is trimmed, so " 12345 " gives c:\CSR_12345.txt.
            typeof(CertificateEnroll).GetMethod("referenceText_Leave",
                BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
            Assert.Equal("c:\\CSR_12345.txt", find<TextBox>("fileNameText").Text);
        }

        [Fact]
        public void BackShowsParentAndCloseClosesIt()
        {
            // Back must show the parent and hide this form, and closing this form must then
            // dispose the parent as well.
            Form parent = new Form();
            form.Parent = parent;
            find<Button>("btnBack").PerformClick();
            Assert.True(parent.Visible);
            Assert.False(form.Visible);

            form.Close();
            Assert.True(parent.IsDisposed);
        }

        [Fact]
        public void CreateRequestShowsAndSavesSignedRequest()
        {
            // Both certificate types run in the same form, one after the other, each saved to its
            // own file.
            foreach (string certType in new[] { "certType1", "certType2" })
            {
                find<RadioButton>(certType).Checked = true;
                string fileName = Path.Combine(tempFolder, certType + ".txt");
                List<string> messages = createRequest("12345", fileName);

                Assert.Equal(new[] { "Certificate Request has been saved to:" + fileName }, messages);
                string requestText = find<TextBox>("requestText").Text;
                Assert.Equal(requestText, File.ReadAllText(fileName));
                // The text is PEM-style, so splitting on "-----" gives an empty string, then the
                // BEGIN label, then the base64 body, which still holds line breaks that
                // FromBase64String skips as whitespace.
                string base64 = requestText.Split(new[] { "-----" }, StringSplitOptions.None)[2];
                Pkcs10CertificationRequest request =
                    new Pkcs10CertificationRequest(Convert.FromBase64String(base64));
                // Verify checks the signature against the public key inside the request, which
                // shows the request was signed by the matching private key.
                Assert.True(request.Verify());
                Assert.Equal(2048, ((RsaKeyParameters)request.GetPublicKey()).Modulus.BitLength);
                Assert.Equal(new[] { "12345" },
                    request.GetCertificationRequestInfo().Subject.GetValueList(X509Name.CN));
                ExtendedKeyUsage usage = ExtendedKeyUsage.FromExtensions(request.GetRequestedExtensions());
                // A client certificate must ask only for client authentication, and a server
                // certificate only for server authentication.
                Assert.Equal(certType == "certType1",
                    usage.HasKeyPurposeId(KeyPurposeID.id_kp_clientAuth));
                Assert.Equal(certType == "certType2",
                    usage.HasKeyPurposeId(KeyPurposeID.id_kp_serverAuth));
            }
        }

        [Fact]
        public void CreateRequestRefusesMissingOrInvalidInput()
        {
            // With both boxes empty, both complaints are shown, the file name one first.
            List<string> messages = createRequest("", "");
            Assert.Equal(2, messages.Count);
            Assert.StartsWith("Please enter a file name.", messages[0]);
            Assert.StartsWith("Please enter a reference number.", messages[1]);

            string fileName = Path.Combine(tempFolder, "request.txt");
            // A ';' in the reference is refused just as an empty reference is, and no request text
            // or file is produced.
            messages = createRequest("123;45", fileName);
            Assert.StartsWith("Please enter a reference number.", Assert.Single(messages));
            Assert.Equal("", find<TextBox>("requestText").Text);
            Assert.False(File.Exists(fileName));
        }

        [Fact]
        public void CreateRequestWithoutProviderFails()
        {
            // With no provider selected the request fails, and the text set beforehand checks that
            // a failure clears the old request.
            find<ComboBox>("CSPList").SelectedIndex = -1;
            find<TextBox>("requestText").Text = "previous request";
            string fileName = Path.Combine(tempFolder, "request.txt");
            List<string> messages = createRequest("12345", fileName);

            Assert.StartsWith("Create Request failed.", Assert.Single(messages));
            Assert.Equal("", find<TextBox>("requestText").Text);
            Assert.False(File.Exists(fileName));
        }
    }
}
