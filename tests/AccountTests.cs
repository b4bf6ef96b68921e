using System.Collections.Generic;
using System.IO;
using System.Reflection;
using SedationService;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    /// <summary>Log in, register and buy, report an error, delete the account.</summary>
    public class AccountTests : SceneTest
    {
        /// <summary>
        /// The start of the seeded student's row in users.txt, uid then email then the password
        /// field, so a Contains on it tells whether that account is still stored.
        /// </summary>
        const string Student = "1001|student@example.com|";

        Purchaser purchaser => Script<Purchaser>("Purchaser");

        /// <summary>
        /// The shared message field where the scripts report results; several tests compare its
        /// whole text, so a changed wording fails them.
        /// </summary>
        string TextArea => stat.TextArea.GetComponent<TMP_InputField>().text;

        // A file of the service stand-in's data folder, as the service wrote it.
        string ServiceFile(string name)
        {
            // dir is private in ServiceStub, so it is read from the running service by reflection;
            // if that field is renamed, GetField returns null and this line throws.
            string dir = (string)typeof(ServiceStub).GetField("dir", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(host.Service);
            string path = Path.Combine(dir, name);
            // A file the service has not written, such as errors.log before any report, reads as
            // empty, so the asserts cannot tell a missing file from an empty one.
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }

        /// <summary>
        /// sedation1 is the password the seeded student logs in with; the 0.1 s wait gives the
        /// login request time to be answered before the caller asserts.
        /// </summary>
        void LogIn(string password = "sedation1")
        {
            Run("type EmailAddress student@example.com", "type Password " + password, "call GameScript StatHolderScript.Login", "wait 0.1");
        }

        /// <summary>
        /// Fills the registration form and runs a Purchaser method, BuyAffPro unless another is
        /// named; the 2 s wait covers the requests and the store answer that follow.
        /// </summary>
        void Register(string email, string enrollmentKey, string buy = "Purchaser.BuyAffPro")
        {
            Run("type RegEmailAddress " + email, "type RegFirstName Ann", "type RegLastName Lee", "type EnrollmentKey " + enrollmentKey,
                "call Purchaser " + buy, "wait 2");
        }

        [Fact]
        public void LogInSetsTheAccountAndShowsTheProfile()
        {
            stat.LoginUI.SetActive(true);
            LogIn();
            // The stub's login answer is Success, the uid, then apptype, courseID,
            // enablesimulator, SelectedCaseSim and completed from the user's row, which is where
            // 12, Case9 and the completed case text come from.
            Assert.Equal("1001", stat.userID);
            Assert.Equal("12", stat.courseID);
            Assert.Equal("Case9", stat.SelectedCaseSim);
            Assert.StartsWith("Dental and Oral Surgery-Case 1-", stat.CompletedSimCaseInfo);
            Assert.False(stat.LoginUI.activeSelf);
            Assert.True(stat.ProfileUI.activeSelf);
            Assert.True(stat.DemoSim);

            // With the quiz open and ShowProfile(false) called, the asserts below hold only if
            // VerifyProfileNow itself closes the quiz and brings the profile back.
            stat.QuizUI.SetActive(true);
            stat.ShowProfile(false);
            Run("call GameScript StatHolderScript.VerifyProfileNow");
            Assert.False(stat.QuizUI.activeSelf);
            Assert.True(stat.ProfileUI.activeSelf);
        }

        [Fact]
        public void LoginRefusedIsTold()
        {
            stat.LoginUI.SetActive(true);
            LogIn("wrong");
            Assert.Equal("Login failed. Please check your email address and password.", TextArea);
            Assert.Equal("", stat.userID);
            Assert.True(stat.LoginUI.activeSelf);
        }

        [Fact]
        public void RegisterWithAFreeAddressAndAValidKey()
        {
            Run("call Purchaser Purchaser.BuyAffPro");
            // With the form still empty, the purchase stops at the field check and shows this
            // message.
            Assert.Equal("Please Enter First / Last Name and Email Address to Register.", purchaser.registererror.text);

            Register("new@example.com", "COURSE12-KEY");
            // The stub gives a new account the highest stored uid plus one, so with 1001 the
            // highest seeded uid the new account is 1002.
            Assert.Equal("1002", stat.userID);
            Assert.Contains("1002|new@example.com|", ServiceFile("users.txt"));
            Assert.True(purchaser.PurchaseFormOK.activeSelf);
            Assert.False(purchaser.PurchaseForm.activeSelf);
            // A valid key registers the account but does not pay for it.
            Assert.True(stat.DemoSim);
        }

        [Fact]
        public void VerifyWithTheAddressTakenOrTheKeyInvalidDoesNotRegister()
        {
            // Both refused: nothing more is asked.
            Register("student@example.com", "NO-SUCH-KEY");
            // The stub answers verifyUser with Success|0|0 here: 0 because the address is already
            // in users.txt, 0 because the key is not in enrollkeys.txt.
            Assert.Equal("", stat.userID);
            Assert.Equal("", purchaser.ProInfo.text);
            Assert.False(purchaser.PurchaseFormOK.activeSelf);

            // The address taken with a valid key: not registered, the store is asked instead.
            Register("student@example.com", "COURSE12-KEY");
            // Here the answer is Success|0|1, a taken address with a valid key, and the purchaser
            // sends the request to the store rather than registering.
            Assert.Equal("", stat.userID);
            Assert.Equal("New Apple Registration", purchaser.ProInfo.text);
            Assert.False(purchaser.PurchaseFormOK.activeSelf);
        }

        [Fact]
        public void TheUnpaidStoreAnswerLeavesDemoSimOn()
        {
            List<string> logs = new List<string>();
            // Collects every logged message, since the store's decline is seen only in the log.
            Application.logMessageReceived += (message, trace, type) => logs.Add(message);
            // A free address without a key goes to the store, which declines; so does the subscription.
            Register("new@example.com", "");
            Assert.Equal("New Apple Registration", purchaser.ProInfo.text);
            Assert.Contains(logs, line => line.Contains("PaymentDeclined"));
            Register("new@example.com", "", "Purchaser.BuyAffSub");
            // Two declines, one per purchase attempt: BuyAffPro above, then BuyAffSub.
            Assert.Equal(2, logs.FindAll(line => line.Contains("PaymentDeclined")).Count);

            Assert.True(stat.DemoSim);
            Assert.Equal("", stat.userID);
            Assert.False(purchaser.PurchaseFormOK.activeSelf);
            // uip holds a purchase receipt, so a declined purchase must leave it unwritten.
            Assert.False(File.Exists(Path.Combine(dataPath, "uip")));
        }

        [Fact]
        public void ATestPaidPurchaseWritesTheReceiptAndMakesTheAccountPro()
        {
            // Marks the AffPro product paid in the test store, so the same free-address, no-key
            // path ends in a purchase.
            TestStore.MarkPaid(Purchaser.AffPro);
            Register("new@example.com", "");
            // The receipt is two lines: the purchase kind, then the product id.
            Assert.Equal(new[] { "Purchase:Pro", Purchaser.AffPro }, File.ReadAllLines(Path.Combine(dataPath, "uip")));
            Assert.Equal("Pro", stat.apptype);
            Assert.False(stat.DemoSim);
            Assert.Equal("1002", stat.userID);
            Assert.True(purchaser.PurchaseFormOK.activeSelf);

            // Log-out ends the paid state; the service registered the account with its product, so its login answers Pro.
            Run("call GameScript StatHolderScript.QuitGame False");
            Assert.True(stat.DemoSim);
            Assert.Equal("", stat.proinfo);
            // In a row such as 1002|address|k7mqp3xz2a|Pro|…, splitting on the uid-and-address
            // prefix leaves k7mqp3xz2a|Pro|…, and splitting that on '|' takes the stub's generated
            // password k7mqp3xz2a.
            string password = ServiceFile("users.txt").Split("1002|new@example.com|")[1].Split('|')[0];
            Run("type EmailAddress new@example.com", "type Password " + password, "call GameScript StatHolderScript.Login", "wait 0.1");
            Assert.Equal("1002", stat.userID);
            Assert.False(stat.DemoSim);
        }

        [Fact]
        public void RestorePurchasesIsNotSupportedOffApple()
        {
            List<string> logs = new List<string>();
            Application.logMessageReceived += (message, trace, type) => logs.Add(message);
            Run("call Purchaser Purchaser.RestorePurchases");
            Assert.Contains("RestorePurchases FAIL. Not initialized.", logs);

            // LoadPurchaseInfo sets the store up, so the second refusal is about the platform
            // rather than about initialization.
            Run("call Purchaser Purchaser.LoadPurchaseInfo", "call Purchaser Purchaser.RestorePurchases");
            Assert.Contains(logs, line => line.StartsWith("RestorePurchases FAIL. Not supported on this platform."));
            Assert.Equal("", purchaser.ProInfo.text);
        }

        [Fact]
        public void ReportErrorSendsTheLoggedErrors()
        {
            LogIn();
            // A call of a method the script lacks is logged as an error.
            Run("call GameScript StatHolderScript.NoSuchMethod");
            // The error button shows once an error has been logged.
            Assert.True(stat.ErrorButton.activeSelf);
            Run("call GameScript StatHolderScript.ReportError", "wait 0.1");
            Assert.StartsWith("Error Has Been Sent.", TextArea);
            Assert.False(stat.ErrorButton.activeSelf);
            // The stub writes time, email, uid and error tab-separated; the check starts at the
            // email because the time changes from run to run.
            Assert.Contains("student@example.com\t1001\tno StatHolderScript.NoSuchMethod on GameScript", ServiceFile("errors.log"));
        }

        [Fact]
        public void ReportErrorWithNoErrorOrNoLogin()
        {
            Run("call GameScript StatHolderScript.ReportError");
            // With no logged error the report sends nothing and only shows this message.
            Assert.Equal("No Error Found.", TextArea);

            // An error but no account: nothing is sent.
            Run("call GameScript StatHolderScript.NoSuchMethod", "type TextArea -", "call GameScript StatHolderScript.ReportError", "wait 0.1");
            Assert.Equal("-", TextArea);
            Assert.Equal("", ServiceFile("errors.log"));
        }

        [Fact]
        public void DeleteUserAccountRemovesTheUserAndEndsTheSession()
        {
            LogIn();
            Run("type DeleteEmailAddress student@example.com", "type DeletePassword sedation1", "call GameScript StatHolderScript.DeleteUserAccount");
            Assert.DoesNotContain(Student, ServiceFile("users.txt"));
            Assert.Equal("", stat.userID);
            Assert.True(stat.LoginUI.activeSelf);
            // The session ends with the program; World.Reset clears the request for the next test.
            Assert.True(Application.quitRequested);
        }

        [Fact]
        public void DeleteWithAFieldEmptyOrAWrongPasswordKeepsTheUser()
        {
            LogIn();
            // Only the email is typed; with the password field empty the delete is not carried out
            // and the session goes on.
            Run("type DeleteEmailAddress student@example.com", "call GameScript StatHolderScript.DeleteUserAccount", "wait 0.1");
            Assert.Equal("1001", stat.userID);
            Assert.False(Application.quitRequested);

            Run("type DeletePassword wrong", "call GameScript StatHolderScript.DeleteUserAccount", "wait 0.1");
            // A wrong password keeps the row, since the stub deletes only when email, password and
            // uid all match.
            Assert.Contains(Student, ServiceFile("users.txt"));
            Assert.Equal("1001", stat.userID);
            Assert.False(Application.quitRequested);
        }
    }

    /// <summary>The account requests with the service down: five attempts, 2.5 s apart, then the connection message.</summary>
    public class AccountServiceDownTests : SceneTest
    {
        const string Unreachable = "Unable to connect to the internet or server. Please refresh and verify you have internet access, or try back later.";

        /// <summary>
        /// Port 9 on the loopback address, where the tests expect no service, so every request
        /// fails.
        /// </summary>
        public AccountServiceDownTests() : base("--url", "http://127.0.0.1:9/x")
        {
        }

        [Fact]
        public void TheRetriesEndInTheConnectionMessage()
        {
            TMP_InputField textArea = stat.TextArea.GetComponent<TMP_InputField>();
            // Five attempts 2.5 s apart leave four gaps, so the message is due at about 10 s; the
            // 9.8 s and 0.4 s waits check it is neither early nor late by more than 0.2 s.
            Run("type EmailAddress student@example.com", "type Password sedation1", "call GameScript StatHolderScript.Login", "wait 9.8");
            Assert.Equal("", textArea.text);
            Run("wait 0.4");
            Assert.Equal(Unreachable, textArea.text);
            Assert.Equal("", stat.userID);

            // The error report retries the same way.
            stat.userID = "1001";
            Debug.LogError("a test error");
            Run("type TextArea -", "call GameScript StatHolderScript.ReportError", "wait 9.8");
            Assert.Equal("-", textArea.text);
            Run("wait 0.4");
            Assert.Equal(Unreachable, textArea.text);
        }
    }
}
