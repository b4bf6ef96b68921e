/*
 * Runs the in-app purchase flow with Unity IAP and records results in files under the persistent
 * data path. A buy request goes through checkProd, which starts a server check via
 * StatHolderScript and polls its flags. Depending on the approval flags, it either marks the user
 * registered or moves on to checkProduct, which looks for an existing receipt and starts a store
 * purchase only when none is found. Store callbacks arrive later: OnInitialized stores the
 * controller, and ProcessPurchase writes the purchase record and updates StatHolderScript. The
 * store controller is static, so all instances share one initialization.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using System.IO;
using UnityEngine.Networking;
using TMPro;
using System.Security.Cryptography.X509Certificates;
using System;

public class Purchaser : MonoBehaviour, IStoreListener
{
    public static string AffPro = "app.sedationcertification.product.individual";
    public static string AffSub = "com.CalbeRia.SedationCertification.sub";

    /// <summary>
    /// Static, so setup done by one instance is seen by all; it is null until OnInitialized runs,
    /// which is what LoadPurchaseInfo and checkProduct test.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    StatHolderScript statScript;
    /// <summary>
    /// Paths are built in Start: uip holds the Pro purchase record, and uis holds the owned single
    /// products, one id per line.
    /// </summary>
    private string uip;
    private string uis;
    /// <summary>
    /// Set before each check. While it is true, checkProduct starts a store purchase when no
    /// receipt is found, and it is cleared just before that purchase starts.
    /// </summary>
    bool CheckPurchase;
    public List<string> MusicList = new List<string>();
    /// <summary>
    /// Static id of the last product requested through BuySingle; ProcessPurchase compares against
    /// it to recognize that product's purchase.
    /// </summary>
    public static string ProductID = "";
    /// <summary>
    /// Set by BuySingle; it lets checkProduct record a found receipt for a non-Pro product in uis.
    /// </summary>
    public static bool SingleProduct = false;
    static string kProductNameAppleSubscription = "com.CalbeRia.SedationCertification.Sub";
    static string kProductNameGooglePlaySubscription = "com.CalbeRia.SedationCertification.Sub";
    string PurchaseType;

    public Text ProInfo;
    public Text CatInfo;
    public GameObject PurchaseForm;
    public GameObject PurchaseFormOK;

    public GameObject LoginForm;
    public GameObject PurchaseProButton;
    public GameObject RestoreProButton;
    public GameObject RegEmailAddress;
    public GameObject RegFirstName;
    public GameObject RegLastName;

    public GameObject EnrollmentKey;
    public Text registererror;

    // Start is called before the first frame update
    void Start()
    {
        statScript = GameObject.Find("GameScript").GetComponent<StatHolderScript>();
        uip = Path.Combine(Application.persistentDataPath, "uip");
        uis = Path.Combine(Application.persistentDataPath, "uis");
    }

    /// <summary>
    /// Starts store setup only when no controller is held, so calls after a successful setup do
    /// nothing; after a failed setup the controller stays null and the next call retries.
    /// </summary>
    public void LoadPurchaseInfo()
    {
        if (m_StoreController == null)
        {
            print("Load Purchase Info");
            InitializePurchasing();
        }
    }
    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }
        // Only AffPro is declared here, as a non-consumable; setup finishes asynchronously through
        // OnInitialized or OnInitializeFailed.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(AffPro, ProductType.NonConsumable);

        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    /// <summary>
    /// The waiting message is shown first and is replaced if any of the three registration fields
    /// is empty; verification starts only when all three are filled.
    /// </summary>
    public void BuyAffPro()
    {
        registererror.text = "Checking if you Already Purchased. Please wait...";
        if (RegFirstName.GetComponent<TMP_InputField>().text != "" && RegLastName.GetComponent<TMP_InputField>().text != "" && RegEmailAddress.GetComponent<TMP_InputField>().text != "")
        {
            CheckPurchase = true;
            checkProd(AffPro);
        }
        else
        {
            registererror.text = "Please Enter First / Last Name and Email Address to Register.";
        }
    }
    public void BuyAffSub()
    {
        CheckPurchase = true;
        checkProd(AffPro);
    }

    /// <summary>
    /// The id is stored before the check starts, because ProcessPurchase later matches the purchase
    /// against the static ProductID.
    /// </summary>
    public void BuySingle(string productid, string type)
    {
        PurchaseType = type;
        ProductID = productid;
        CheckPurchase = true;
        SingleProduct = true;
        checkProd(productid);

        print("Buy Product ID: " + ProductID);
    }
    /// <summary>
    /// Starts a purchase only when the store is initialized and lists the id as available;
    /// otherwise it only logs. The outcome of a started purchase arrives through ProcessPurchase or
    /// OnPurchaseFailed.
    /// </summary>
    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: " + productId + " FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void checkProd(string prodid)
    {
        StartCoroutine(VerifyEmailAvailable(prodid));
    }

    /// <summary>
    /// Clears the three server flags, starts the verify request and polls every half second until
    /// VerifyEmail turns true. If both approvals are set, an approved request is sent and, after a
    /// second wait, the confirmation form replaces the purchase form. If exactly one is set, the
    /// receipt check runs. If neither is set, the coroutine ends with no further action.
    /// </summary>
    IEnumerator VerifyEmailAvailable(string prodid)
    {
        statScript.VerifyEmail = false;
        statScript.VerifyApproved = false;
        statScript.EnrollmentApproved = false;
        StartCoroutine(statScript.WaitForRegisterRequest("verify"));
        while (!statScript.VerifyEmail)
        {
            yield return new WaitForSeconds(0.5f);
        }
        if (statScript.VerifyApproved || statScript.EnrollmentApproved)
        {
            if (statScript.VerifyApproved && statScript.EnrollmentApproved)
            {

                StartCoroutine(statScript.WaitForRegisterRequest("approved"));
                // Cleared again so the loop below waits for a fresh signal after the approved
                // request.
                statScript.VerifyEmail = false;
                while (!statScript.VerifyEmail)
                {
                    yield return new WaitForSeconds(0.5f);
                }
                PurchaseForm.SetActive(false);
                PurchaseFormOK.SetActive(true);
            }
            else
            {
                StartCoroutine(checkProduct(prodid));
            }
        }
    }


    /// <summary>
    /// Only Apple players are handled; the callback reports the end of the first restore phase, and
    /// restored products come back through ProcessPurchase.
    /// </summary>
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting for longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                ProInfo.text = "Restore Purchase Completed. Select what you Purchased to Unlock.";
            });
        }
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    // IStoreListener SECTION

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Storing both references makes IsInitialized true, which BuyProductID and
        // RestorePurchases require.
        Debug.Log("OnInitialized: PASS");
        // Capture the stores references
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// Only logs; the controller stays null, so LoadPurchaseInfo or checkProduct will attempt setup
    /// again.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error, string message)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error + ":" + message);
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Matches the purchased id against AffPro, then AffSub, then the last BuySingle id, in that
    /// order. For example, if ProductID equals AffPro, the first branch takes it and uis is not
    /// written. Every branch, an unrecognized id included, returns Complete.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, AffPro, StringComparison.Ordinal))
        {
            print(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            // The record format is a marker line followed by the product id; the StatHolderScript
            // fields get the same values so the running game sees Pro at once.
            StreamWriter writer = new StreamWriter(File.Open(uip, FileMode.OpenOrCreate, FileAccess.ReadWrite));
            writer.WriteLine("Purchase:Pro");
            writer.WriteLine(AffPro);
            statScript.apptype = "Pro";
            statScript.proinfo = AffPro;
            writer.Close();

            // Sends the approved request and switches to the confirmation form without waiting for
            // the request to finish.
            StartCoroutine(statScript.WaitForRegisterRequest("approved"));
            PurchaseForm.SetActive(false);
            PurchaseFormOK.SetActive(true);
            ProInfo.text = "";
        }
        else if (String.Equals(args.purchasedProduct.definition.id, AffSub, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            StreamWriter writer = new StreamWriter(File.Open(uip, FileMode.OpenOrCreate, FileAccess.ReadWrite));
            writer.WriteLine("Purchase:Pro");
            writer.WriteLine(AffSub);
            statScript.apptype = "Pro";
            statScript.proinfo = AffSub;
            writer.Close();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, ProductID, StringComparison.Ordinal))
        {
            print(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // Rewrites the owned-product list from validproducts, skipping null and empty entries.
            StreamWriter writer = new StreamWriter(File.Open(uis, FileMode.OpenOrCreate, FileAccess.ReadWrite));
            foreach (string pd in statScript.validproducts)
            {
                if (pd != null && pd != "")
                {
                    writer.WriteLine(pd);
                }
            }

            writer.Close();

        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. 
        // Is useful when saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }


    /// <summary>
    /// Checks for an existing receipt after a fixed 0.7 second pause that follows any setup call. A
    /// Pro receipt writes the record, runs registration and switches the forms. A single-product
    /// receipt with SingleProduct set adds the id to validproducts and rewrites uis. Otherwise,
    /// with CheckPurchase set, a new store purchase starts. Example: prodid = AffPro with no
    /// receipt and CheckPurchase true shows the receipt message, then clears CheckPurchase and
    /// calls BuyProductID.
    /// </summary>
    IEnumerator checkProduct(string prodid)
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }

        yield return new WaitForSeconds(0.7f);

        bool FoundPurchase = false;
        Product product = m_StoreController.products.WithID(prodid);
        if (product != null && product.hasReceipt)
        {
            if (prodid == AffPro)
            {
                StreamWriter writer = new StreamWriter(File.Open(uip, FileMode.OpenOrCreate, FileAccess.ReadWrite));
                writer.WriteLine("Purchase:Pro");
                writer.WriteLine(AffPro);
                statScript.apptype = "Pro";
                statScript.proinfo = AffPro;
                writer.Close();
                FoundPurchase = true;

                ProInfo.text = "Found Purchase.. Processing User Account.";
                StartCoroutine(statScript.WaitForRegisterRequest("approved"));
                statScript.VerifyEmail = false;
                while (!statScript.VerifyEmail)
                {
                    yield return new WaitForSeconds(0.5f);
                }
                PurchaseForm.SetActive(false);
                PurchaseFormOK.SetActive(true);
            }
            else if (SingleProduct)
            {
                // The id is added before writing so that the rewritten uis includes it.
                statScript.validproducts.Add(prodid);
                FoundPurchase = true;
                StreamWriter writer = new StreamWriter(File.Open(uis, FileMode.OpenOrCreate, FileAccess.ReadWrite));
                foreach (string pd in statScript.validproducts)
                {
                    if (pd != null && pd != "")
                    {
                        writer.WriteLine(pd);
                    }
                }
                writer.Close();

            }
        }
        else if (prodid == AffPro && !CheckPurchase)
        {
            ProInfo.text = "Unable to find Reciept";
        }
        else
        {
            ProInfo.text = "Unable to find Reciept";
        }

        // FoundPurchase stays false for a receipt on a non-Pro id when SingleProduct is false, so
        // that case also leads to a new purchase.
        if (prodid != "" && CheckPurchase)
        {
            if (!FoundPurchase)
            {
                ProInfo.text = "New Apple Registration";
                CheckPurchase = false;
                BuyProductID(prodid);

            }
        }
    }

}
