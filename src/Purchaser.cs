/*
 * Sells and restores permanent character and weapon unlocks through Unity IAP, from a single
 * Purchaser object that survives scene loads. Start registers 31 non-consumable products under
 * general IDs (25 characters, 6 weapons) and starts asynchronous initialization. OnInitialized
 * then stores the controller in static fields and fills prices with store price text, keyed by the
 * same button numbers the shop buttons pass in. BuyCharacter and BuyWeapon turn a button number
 * into a product ID for BuyProductID, and the store answers later through ProcessPurchase or
 * OnPurchaseFailed. ProcessPurchase either writes PlayerPrefs flags while an Apple restore is
 * running, or unlocks through the ChangeCharacter and ChangeWeapon references, so those references
 * must be set before any store callback arrives.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;
using UnityEngine.UI;

public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so it outlives this component and any duplicate Purchaser; Start skips
    /// initialization once it is set, and every buy and restore request checks it through
    /// IsInitialized first.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    /// <summary>
    /// Assigned in OnInitialized together with the controller; RestorePurchases fetches the Apple
    /// extension from it, which is why IsInitialized requires both fields.
    /// </summary>
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    // Product identifiers for all products capable of being purchased: 
    // "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
    // counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers 
    // also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)
    
    public Dictionary<string, string> prices = new Dictionary<string, string>();

    // General product identifiers for the consumable, non-consumable, and subscription products.
    private static string kProductASTRONAUT = "astronaut";
    /// <summary>
    /// Each general ID is the single key used inside this class: AddProduct registers it,
    /// BuyProductID looks it up with WithID, and ProcessPurchase compares definition.id against it
    /// with ordinal, case-sensitive matching, so all three places must use the identical string.
    /// </summary>
    private static string kProductBRAAINS = "braains";
    private static string kProductCAPTAIN_SPACEY = "captain_spacey";
    private static string kProductCHEF = "chef";
    private static string kProductCLIVE_COP = "clive_cop";
    private static string kProductCONVICT_1475 = "convict_1475";
    private static string kProductDOC = "doc";
    private static string kProductELF = "elf";
    private static string kProductFRANKY_FIRE = "franky_fire";
    private static string kProductGIRLIE_GIRL = "girlie_girl";
    private static string kProductKATANA = "katana";
    private static string kProductKNIGHT_KATO = "knight_kato";
    private static string kProductM16 = "m16";
    private static string kProductM247 = "m247";
    private static string kProductMORTY_THE_MUMMY = "morty_the_mummy";
    private static string kProductNINJA = "ninja";
    private static string kProductPUMKI = "pumki";
    private static string kProductSANTA = "santa";
    private static string kProductSHOTGUN = "shotgun";
    private static string kProductSNIPER = "sniper";
    private static string kProductSNOWY = "snowy";
    private static string kProductSWAMPY = "swampy";
    private static string kProductTEACHY_TESS = "teachy_tess";
    private static string kProductTESLA = "tesla";
    private static string kProductUNDEAD_YETI = "undead_yeti";
    private static string kProductWICKED_WADE = "wicked_wade";
    private static string kProductWIZARD_WADE = "wizard_wade";
    private static string kProductWOODLEY = "woodley";
    private static string kProductZUE = "zue";
    private static string kProductPIRATE_PILT = "pirate_pilt";
    private static string kProductSKELLY = "skelly";
    
    // Apple App Store-specific product identifiers for the consumable, non-consumable, and subscription products.
    private static string kProductNameAppleASTRONAUT = "astronaut";
    /// <summary>
    /// Each Apple ID has the same text as its general ID, but only the Apple mapping in
    /// InitializePurchasing reads these fields. Changing one alters lookup on the App Store alone
    /// and leaves the comparisons in ProcessPurchase untouched, because those use the general ID.
    /// </summary>
    private static string kProductNameAppleBRAAINS = "braains";
    private static string kProductNameAppleCAPTAIN_SPACEY = "captain_spacey";
    private static string kProductNameAppleCHEF = "chef";
    private static string kProductNameAppleCLIVE_COP = "clive_cop";
    private static string kProductNameAppleCONVICT_1475 = "convict_1475";
    private static string kProductNameAppleDOC = "doc";
    private static string kProductNameAppleELF = "elf";
    private static string kProductNameAppleFRANKY_FIRE = "franky_fire";
    private static string kProductNameAppleGIRLIE_GIRL = "girlie_girl";
    private static string kProductNameAppleKATANA = "katana";
    private static string kProductNameAppleKNIGHT_KATO = "knight_kato";
    private static string kProductNameAppleM16 = "m16";
    private static string kProductNameAppleM247 = "m247";
    private static string kProductNameAppleMORTY_THE_MUMMY = "morty_the_mummy";
    private static string kProductNameAppleNINJA = "ninja";
    private static string kProductNameApplePUMKI = "pumki";
    private static string kProductNameAppleSANTA = "santa";
    private static string kProductNameAppleSHOTGUN = "shotgun";
    private static string kProductNameAppleSNIPER = "sniper";
    private static string kProductNameAppleSNOWY = "snowy";
    private static string kProductNameAppleSWAMPY = "swampy";
    private static string kProductNameAppleTEACHY_TESS = "teachy_tess";
    private static string kProductNameAppleTESLA = "tesla";
    private static string kProductNameAppleUNDEAD_YETI = "undead_yeti";
    private static string kProductNameAppleWICKED_WADE = "wicked_wade";
    private static string kProductNameAppleWIZARD_WADE = "wizard_wade";
    private static string kProductNameAppleWOODLEY = "woodley";
    private static string kProductNameAppleZUE = "zue";
    private static string kProductNameApplePIRATE_PILT = "pirate_pilt";
    private static string kProductNameAppleSKELLY = "skelly";
    // Google Play Store-specific product identifier subscription product.
    private static string kProductNameGooglePlayASTRONAUT = "astronaut";
    /// <summary>
    /// Google Play counterparts of the Apple IDs; like those, they are read only when building the
    /// product list, so editing one affects only the Google Play mapping.
    /// </summary>
    private static string kProductNameGooglePlayBRAAINS = "braains";
    private static string kProductNameGooglePlayCAPTAIN_SPACEY = "captain_spacey";
    private static string kProductNameGooglePlayCHEF = "chef";
    private static string kProductNameGooglePlayCLIVE_COP = "clive_cop";
    private static string kProductNameGooglePlayCONVICT_1475 = "convict_1475";
    private static string kProductNameGooglePlayDOC = "doc";
    private static string kProductNameGooglePlayELF = "elf";
    private static string kProductNameGooglePlayFRANKY_FIRE = "franky_fire";
    private static string kProductNameGooglePlayGIRLIE_GIRL = "girlie_girl";
    private static string kProductNameGooglePlayKATANA = "katana";
    private static string kProductNameGooglePlayKNIGHT_KATO = "knight_kato";
    private static string kProductNameGooglePlayM16 = "m16";
    private static string kProductNameGooglePlayM247 = "m247";
    private static string kProductNameGooglePlayMORTY_THE_MUMMY = "morty_the_mummy";
    private static string kProductNameGooglePlayNINJA = "ninja";
    private static string kProductNameGooglePlayPUMKI = "pumki";
    private static string kProductNameGooglePlaySANTA = "santa";
    private static string kProductNameGooglePlaySHOTGUN = "shotgun";
    private static string kProductNameGooglePlaySNIPER = "sniper";
    private static string kProductNameGooglePlaySNOWY = "snowy";
    private static string kProductNameGooglePlaySWAMPY = "swampy";
    private static string kProductNameGooglePlayTEACHY_TESS = "teachy_tess";
    private static string kProductNameGooglePlayTESLA = "tesla";
    private static string kProductNameGooglePlayUNDEAD_YETI = "undead_yeti";
    private static string kProductNameGooglePlayWICKED_WADE = "wicked_wade";
    private static string kProductNameGooglePlayWIZARD_WADE = "wizard_wade";
    private static string kProductNameGooglePlayWOODLEY = "woodley";
    private static string kProductNameGooglePlayZUE = "zue";
    private static string kProductNameGooglePlayPIRATE_PILT = "pirate_pilt";
    private static string kProductNameGooglePlaySKELLY = "skelly";

    /// <summary>
    /// Receives unlocks after a normal purchase and is re-selected after an Apple restore; it must
    /// point at a live object before ProcessPurchase or the restore callback runs, set in the
    /// Inspector or through getReferences.
    /// </summary>
    public ChangeCharacter changeCharacter;
    /// <summary>
    /// Weapon counterpart of changeCharacter, used the same way by ProcessPurchase and by the
    /// restore callback.
    /// </summary>
    public ChangeWeapon changeWeapon;

    /// <summary>
    /// Activated together with a message in alertDetail, both when a purchase fails and when an
    /// Apple restore finishes.
    /// </summary>
    public GameObject errorAlert;
    public InputField alertDetail;
    /// <summary>
    /// Hidden at the start of RestorePurchases; only the Inspector or getReferences2 sets it, since
    /// getReferences leaves any earlier value in place.
    /// </summary>
    public GameObject settingsPanel;

    /// <summary>
    /// True only between starting an Apple restore and its completion callback. While it is set,
    /// ProcessPurchase writes unlock flags to PlayerPrefs instead of calling the unlock methods on
    /// changeCharacter and changeWeapon.
    /// </summary>
    bool restoring;

    /// <summary>
    /// Points to the first Purchaser whose Awake ran; later copies destroy themselves, so code
    /// elsewhere can reach the survivor through this field.
    /// </summary>
    public static Purchaser instance;

    /// <summary>
    /// Keeps one Purchaser per run. The first instance claims the static field and is kept across
    /// scene loads; any other instance, such as one placed again in a reloaded scene, destroys its
    /// GameObject.
    /// </summary>
    void Awake()
    {
        // Nothing in this class clears the field, so it is empty only until the first Purchaser
        // wakes.
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            // Guards against the surviving object destroying itself if this branch is reached
            // while it is already the instance.
            if(instance!=this)
            {
               // Removes the whole GameObject, not just this component, so anything else attached
               // to a duplicate goes with it.
               Destroy(gameObject);
            }
        }
        // Reached by every instance, including a duplicate just marked for destruction; Destroy
        // takes effect after the current frame's updates, so that copy is still removed.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Because the controller is static, initialization runs only while no successful OnInitialized
    /// has stored one yet.
    /// </summary>
    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    /// <summary>
    /// Replaces the four scene-dependent references on the surviving instance, so a newly loaded
    /// scene can direct purchase results and alerts to its own objects; the destroyed objects of
    /// the previous scene would otherwise still be referenced. settingsPanel keeps its earlier
    /// value.
    /// </summary>
    public void getReferences(ChangeCharacter cc, ChangeWeapon cw, GameObject ea, InputField ad){
        
        changeCharacter = cc;
        changeWeapon = cw;
        errorAlert = ea;
        alertDetail = ad;
    }
    
    /// <summary>
    /// Same as getReferences but also sets settingsPanel, which RestorePurchases uses before any
    /// other step.
    /// </summary>
    public void getReferences2(ChangeCharacter cc, ChangeWeapon cw, GameObject ea, InputField ad, GameObject sp){
        
        changeCharacter = cc;
        changeWeapon = cw;
        errorAlert = ea;
        alertDetail = ad;
        settingsPanel = sp;
    }

    /// <summary>
    /// Registers every product and starts Unity IAP. It returns at once when both static references
    /// are already set, so calls after a successful initialization start nothing new. Until
    /// OnInitialized arrives, IsInitialized stays false and buy or restore requests only log and
    /// return.
    /// </summary>
    public void InitializePurchasing() 
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct(kProductASTRONAUT, ProductType.NonConsumable, new IDs(){{ kProductNameAppleASTRONAUT, AppleAppStore.Name },{ kProductNameGooglePlayASTRONAUT, GooglePlay.Name }});
        // Each line maps one general ID to Apple and Google Play IDs with the same text;
        // NonConsumable marks it as a permanent unlock. A new item needs a line here, ID fields
        // above, a case in BuyCharacter or BuyWeapon, a title check in OnInitialized and a branch
        // in both halves of ProcessPurchase, all with the same number.
        builder.AddProduct(kProductBRAAINS, ProductType.NonConsumable, new IDs(){{ kProductNameAppleBRAAINS, AppleAppStore.Name },{ kProductNameGooglePlayBRAAINS, GooglePlay.Name }});
        builder.AddProduct(kProductCAPTAIN_SPACEY, ProductType.NonConsumable, new IDs(){{ kProductNameAppleCAPTAIN_SPACEY, AppleAppStore.Name },{ kProductNameGooglePlayCAPTAIN_SPACEY, GooglePlay.Name }});
        builder.AddProduct(kProductCHEF, ProductType.NonConsumable, new IDs(){{ kProductNameAppleCHEF, AppleAppStore.Name },{ kProductNameGooglePlayCHEF, GooglePlay.Name }});
        builder.AddProduct(kProductCLIVE_COP, ProductType.NonConsumable, new IDs(){{ kProductNameAppleCLIVE_COP, AppleAppStore.Name },{ kProductNameGooglePlayCLIVE_COP, GooglePlay.Name }});
        builder.AddProduct(kProductCONVICT_1475, ProductType.NonConsumable, new IDs(){{ kProductNameAppleCONVICT_1475, AppleAppStore.Name },{ kProductNameGooglePlayCONVICT_1475, GooglePlay.Name }});
        builder.AddProduct(kProductDOC, ProductType.NonConsumable, new IDs(){{ kProductNameAppleDOC, AppleAppStore.Name },{ kProductNameGooglePlayDOC, GooglePlay.Name }});
        builder.AddProduct(kProductELF, ProductType.NonConsumable, new IDs(){{ kProductNameAppleELF, AppleAppStore.Name },{ kProductNameGooglePlayELF, GooglePlay.Name }});
        builder.AddProduct(kProductFRANKY_FIRE, ProductType.NonConsumable, new IDs(){{ kProductNameAppleFRANKY_FIRE, AppleAppStore.Name },{ kProductNameGooglePlayFRANKY_FIRE, GooglePlay.Name }});
        builder.AddProduct(kProductGIRLIE_GIRL, ProductType.NonConsumable, new IDs(){{ kProductNameAppleGIRLIE_GIRL, AppleAppStore.Name },{ kProductNameGooglePlayGIRLIE_GIRL, GooglePlay.Name }});
        builder.AddProduct(kProductKATANA, ProductType.NonConsumable, new IDs(){{ kProductNameAppleKATANA, AppleAppStore.Name },{ kProductNameGooglePlayKATANA, GooglePlay.Name }});
        builder.AddProduct(kProductKNIGHT_KATO, ProductType.NonConsumable, new IDs(){{ kProductNameAppleKNIGHT_KATO, AppleAppStore.Name },{ kProductNameGooglePlayKNIGHT_KATO, GooglePlay.Name }});
        builder.AddProduct(kProductM16, ProductType.NonConsumable, new IDs(){{ kProductNameAppleM16, AppleAppStore.Name },{ kProductNameGooglePlayM16, GooglePlay.Name }});
        builder.AddProduct(kProductM247, ProductType.NonConsumable, new IDs(){{ kProductNameAppleM247, AppleAppStore.Name },{ kProductNameGooglePlayM247, GooglePlay.Name }});
        builder.AddProduct(kProductMORTY_THE_MUMMY, ProductType.NonConsumable, new IDs(){{ kProductNameAppleMORTY_THE_MUMMY, AppleAppStore.Name },{ kProductNameGooglePlayMORTY_THE_MUMMY, GooglePlay.Name }});
        builder.AddProduct(kProductNINJA, ProductType.NonConsumable, new IDs(){{ kProductNameAppleNINJA, AppleAppStore.Name },{ kProductNameGooglePlayNINJA, GooglePlay.Name }});
        builder.AddProduct(kProductPUMKI, ProductType.NonConsumable, new IDs(){{ kProductNameApplePUMKI, AppleAppStore.Name },{ kProductNameGooglePlayPUMKI, GooglePlay.Name }});
        builder.AddProduct(kProductSANTA, ProductType.NonConsumable, new IDs(){{ kProductNameAppleSANTA, AppleAppStore.Name },{ kProductNameGooglePlaySANTA, GooglePlay.Name }});
        builder.AddProduct(kProductSHOTGUN, ProductType.NonConsumable, new IDs(){{ kProductNameAppleSHOTGUN, AppleAppStore.Name },{ kProductNameGooglePlaySHOTGUN, GooglePlay.Name }});
        builder.AddProduct(kProductSNIPER, ProductType.NonConsumable, new IDs(){{ kProductNameAppleSNIPER, AppleAppStore.Name },{ kProductNameGooglePlaySNIPER, GooglePlay.Name }});
        builder.AddProduct(kProductSNOWY, ProductType.NonConsumable, new IDs(){{ kProductNameAppleSNOWY, AppleAppStore.Name },{ kProductNameGooglePlaySNOWY, GooglePlay.Name }});
        builder.AddProduct(kProductSWAMPY, ProductType.NonConsumable, new IDs(){{ kProductNameAppleSWAMPY, AppleAppStore.Name },{ kProductNameGooglePlaySWAMPY, GooglePlay.Name }});
        builder.AddProduct(kProductTEACHY_TESS, ProductType.NonConsumable, new IDs(){{ kProductNameAppleTEACHY_TESS, AppleAppStore.Name },{ kProductNameGooglePlayTEACHY_TESS, GooglePlay.Name }});
        builder.AddProduct(kProductTESLA, ProductType.NonConsumable, new IDs(){{ kProductNameAppleTESLA, AppleAppStore.Name },{ kProductNameGooglePlayTESLA, GooglePlay.Name }});
        builder.AddProduct(kProductUNDEAD_YETI, ProductType.NonConsumable, new IDs(){{ kProductNameAppleUNDEAD_YETI, AppleAppStore.Name },{ kProductNameGooglePlayUNDEAD_YETI, GooglePlay.Name }});
        builder.AddProduct(kProductWICKED_WADE, ProductType.NonConsumable, new IDs(){{ kProductNameAppleWICKED_WADE, AppleAppStore.Name },{ kProductNameGooglePlayWICKED_WADE, GooglePlay.Name }});
        builder.AddProduct(kProductWIZARD_WADE, ProductType.NonConsumable, new IDs(){{ kProductNameAppleWIZARD_WADE, AppleAppStore.Name },{ kProductNameGooglePlayWIZARD_WADE, GooglePlay.Name }});
        builder.AddProduct(kProductWOODLEY, ProductType.NonConsumable, new IDs(){{ kProductNameAppleWOODLEY, AppleAppStore.Name },{ kProductNameGooglePlayWOODLEY, GooglePlay.Name }});
        builder.AddProduct(kProductZUE, ProductType.NonConsumable, new IDs(){{ kProductNameAppleZUE, AppleAppStore.Name },{ kProductNameGooglePlayZUE, GooglePlay.Name }});
        builder.AddProduct(kProductPIRATE_PILT, ProductType.NonConsumable, new IDs(){{ kProductNameApplePIRATE_PILT, AppleAppStore.Name },{ kProductNameGooglePlayPIRATE_PILT, GooglePlay.Name }});
        // The builder must hold every product before Initialize is called, since only products
        // added here appear in controller.products and can be found by WithID in BuyProductID.
        builder.AddProduct(kProductSKELLY, ProductType.NonConsumable, new IDs(){{ kProductNameAppleSKELLY, AppleAppStore.Name },{ kProductNameGooglePlaySKELLY, GooglePlay.Name }});
        
        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// OnInitialized assigns both references together, so they are null or set as a pair; requiring
    /// both protects RestorePurchases, which calls GetExtension on the provider.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// Maps a character shop button number to its product ID. The same number is the key in prices,
    /// the suffix of the char PlayerPrefs key and the argument to unlockCharacterPassed. For
    /// example, button 12 buys wicked_wade, whose price is stored under "12", whose restore writes
    /// char12 and whose purchase calls unlockCharacterPassed(12). Numbers 1, 7, 18 and anything
    /// outside 2 to 28 match no branch and do nothing.
    /// </summary>
    public void BuyCharacter(int button){

        // Cases are tested in ascending order and only the first equal one runs; each number
        // appears once, so order has no effect on the result.
        if(button == 2){
            BuyProductID(kProductSKELLY);
        }else if(button == 3){
            BuyProductID(kProductPIRATE_PILT);
        }else if(button == 4){
            BuyProductID(kProductUNDEAD_YETI);
        }else if(button == 5){
            BuyProductID(kProductBRAAINS);
        }else if(button == 6){
            BuyProductID(kProductZUE);
        }else if(button == 8){
            BuyProductID(kProductCLIVE_COP);
        }else if(button == 9){
            BuyProductID(kProductWOODLEY);
        }else if(button == 10){
            BuyProductID(kProductCAPTAIN_SPACEY);
        }else if(button == 11){
            BuyProductID(kProductWIZARD_WADE);
        }else if(button == 12){
            BuyProductID(kProductWICKED_WADE);
        }else if(button == 13){
            BuyProductID(kProductDOC);
        }else if(button == 14){
            BuyProductID(kProductFRANKY_FIRE);
        }else if(button == 15){
            BuyProductID(kProductKNIGHT_KATO);
        }else if(button == 16){
            BuyProductID(kProductNINJA);
        }else if(button == 17){
            BuyProductID(kProductPUMKI);
        }else if(button == 19){
            BuyProductID(kProductASTRONAUT);
        }else if(button == 20){
            BuyProductID(kProductGIRLIE_GIRL);
        }else if(button == 21){
            BuyProductID(kProductMORTY_THE_MUMMY);
        }else if(button == 22){
            BuyProductID(kProductCHEF);
        }else if(button == 23){
            BuyProductID(kProductSWAMPY);
        }else if(button == 24){
            BuyProductID(kProductTEACHY_TESS);
        }else if(button == 25){
            BuyProductID(kProductCONVICT_1475);
        }else if(button == 26){
            BuyProductID(kProductSNOWY);
        }else if(button == 27){
            BuyProductID(kProductELF);
        }else if(button == 28){
            BuyProductID(kProductSANTA);
        }
        
    }
    
    /// <summary>
    /// Weapon counterpart of BuyCharacter. Button 4 buys sniper, whose price is stored under "-4"
    /// (weapons use negated keys in prices so they cannot collide with character keys), whose
    /// restore writes weapon4 and whose purchase calls unlockWeaponPassed(4). Buttons 1, 3 and any
    /// other value are ignored.
    /// </summary>
    public void BuyWeapon(int button){

        if(button == 2){
            BuyProductID(kProductSHOTGUN);
        }else if(button == 4){
            BuyProductID(kProductSNIPER);
        }else if(button == 5){
            BuyProductID(kProductM16);
        }else if(button == 6){
            BuyProductID(kProductM247);
        }else if(button == 7){
            BuyProductID(kProductKATANA);
        }else if(button == 8){
            BuyProductID(kProductTESLA);
        }
    }

    /// <summary>
    /// Starts a purchase for a general product ID. It only logs when Unity IAP is not yet
    /// initialized, when WithID finds no product, or when the store marks the product unavailable,
    /// and it also logs any exception instead of letting it propagate. The result arrives later
    /// through ProcessPurchase or OnPurchaseFailed, never as a return value.
    /// </summary>
    void BuyProductID(string productId)
    {
        // If the stores throw an unexpected exception, use try..catch to protect my logic here.
        try
        {
            // If Purchasing has been initialized ...
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing 
                // system's products collection.
                Product product = m_StoreController.products.WithID(productId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    // Reached only for a found, purchasable product; InitiatePurchase returns
                    // before the purchase result is known.
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                    // asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                // Otherwise ...
                else
                {
                    // ... report the product look-up failure situation  
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            // Otherwise ...
            else
            {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
                // retrying initiailization.
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        // Complete the unexpected exception handling ...
        catch (Exception e)
        {
            // ... by reporting any unexpected exception for later diagnosis.
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // The panel is hidden before the initialization check, so it closes even when restore
        // cannot run; settingsPanel therefore must be assigned for this method to get past its
        // first line.
        settingsPanel.SetActive(false);
        Debug.Log("RESTORE YAPIYORUM");
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            // Returns without touching restoring, so any purchases delivered afterwards keep using
            // the normal unlock path in ProcessPurchase.
            return;
        }

        // If we are running on an Apple device ... 

        if (Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Set before RestoreTransactions so that ProcessPurchase calls delivered during the
            // restore take the PlayerPrefs branch instead of calling into the views one product at
            // a time; the views are re-selected once in the callback.
            restoring = true;
            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                // Clearing the flag returns ProcessPurchase to the unlock-through-references path
                // for later purchases. The callback body does not check result, so the
                // re-selection and the finished alert happen whether the restore reported true or
                // false.
                restoring = false;
                // Re-selects the currently active character and weapon after the restore's
                // PlayerPrefs writes; both references must still point at live objects when the
                // store calls back.
                changeCharacter.changeClicked(changeCharacter.getActiveCharacter());
                changeWeapon.ChangeClicked(changeWeapon.getActiveWeapon());
                // The alert shows the same text whatever result was, so success and failure of the
                // restore look identical here.
                errorAlert.SetActive(true);
                alertDetail.text = "Restore finished";                
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    // --- IStoreListener

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
        // Collects a price for each product the store marks available, keyed by button number as a
        // string: characters use their BuyCharacter number, weapons the negated BuyWeapon number.
        // For example, a product whose title contains "Sniper" is stored as prices["-4"] with the
        // store's localized price text. Titles matching none of the checks get no entry.
        foreach(Product p in controller.products.all){
            // Unavailable products are skipped, so the shop gets no price for them, matching
            // BuyProductID, which refuses them for the same reason.
            if (p.availableToPurchase){
                // Keys are chosen from the store's localizedTitle using case-sensitive Contains,
                // and the first matching branch wins; the key therefore depends on the title text
                // configured in each store, not on the product ID, and renaming a title there can
                // change or drop its price entry.
                if(p.metadata.localizedTitle.Contains("Skelly")){
                    // Dictionary.Add throws ArgumentException when the key already exists, so each
                    // key can be filled only once per dictionary; a second title reaching the same
                    // branch, or this method running again on the same dictionary, would throw.
                    prices.Add("2", p.metadata.localizedPriceString);
                }else if(p.metadata.localizedTitle.Contains("Pirate Pilt")){
                    prices.Add("3", p.metadata.localizedPriceString);
                }else if(p.metadata.localizedTitle.Contains("Undead Yeti")){
                    prices.Add("4", p.metadata.localizedPriceString);
                }else if(p.metadata.localizedTitle.Contains("Braains")){
                    prices.Add("5", p.metadata.localizedPriceString);
                }else if(p.metadata.localizedTitle.Contains("Zue")){
                    prices.Add("6", p.metadata.localizedPriceString);
                }else if(p.metadata.localizedTitle.Contains("Clive Cop")){
                    prices.Add("8", p.metadata.localizedPriceString);
                }else if(p.metadata.localizedTitle.Contains("Woodley")){
                    prices.Add("9", p.metadata.localizedPriceString);
                }else if(p.metadata.localizedTitle.Contains("Captain Spacey")){
                    prices.Add("10", p.metadata.localizedPriceString);
                }else if(p.metadata.localizedTitle.Contains("Wizard Wade")){
                    prices.Add("11", p.metadata.localizedPriceString);
                }else if(p.metadata.localizedTitle.Contains("Wicked Wade")){
                    prices.Add("12", p.metadata.localizedPriceString);
                }else if(p.metadata.localizedTitle.Contains("Doc")){
                    prices.Add("13", p.metadata.localizedPriceString);
                }else if(p.metadata.localizedTitle.Contains("Franky Fire")){
                    prices.Add("14", p.metadata.localizedPriceString);
                }else if(p.metadata.localizedTitle.Contains("Knight Kato")){
                    prices.Add("15", p.metadata.localizedPriceString);
                }else if(p.metadata.localizedTitle.Contains("Ninja")){
                    prices.Add("16", p.metadata.localizedPriceString);
                }else if(p.metadata.localizedTitle.Contains("Pumki")){
                    prices.Add("17", p.metadata.localizedPriceString);
                }else if(p.metadata.localizedTitle.Contains("Astronaut")){
                    prices.Add("19", p.metadata.localizedPriceString);
                }else if(p.metadata.localizedTitle.Contains("Girlie Girl")){
                    prices.Add("20", p.metadata.localizedPriceString);
                }else if(p.metadata.localizedTitle.Contains("Morty The Mummy")){
                    prices.Add("21", p.metadata.localizedPriceString);
                }else if(p.metadata.localizedTitle.Contains("Chef")){
                    prices.Add("22", p.metadata.localizedPriceString);
                }else if(p.metadata.localizedTitle.Contains("Swampy")){
                    prices.Add("23", p.metadata.localizedPriceString);
                }else if(p.metadata.localizedTitle.Contains("Teachy Tess")){
                    prices.Add("24", p.metadata.localizedPriceString);
                }else if(p.metadata.localizedTitle.Contains("Convict 1475")){
                    prices.Add("25", p.metadata.localizedPriceString);
                }else if(p.metadata.localizedTitle.Contains("Snowy")){
                    prices.Add("26", p.metadata.localizedPriceString);
                }else if(p.metadata.localizedTitle.Contains("Elf")){
                    prices.Add("27", p.metadata.localizedPriceString);
                }else if(p.metadata.localizedTitle.Contains("Santa")){
                    prices.Add("28", p.metadata.localizedPriceString);
                }else if(p.metadata.localizedTitle.Contains("Shotgun")){
                    // Weapon keys start here and are negative: "-2" pairs with BuyWeapon(2), the
                    // weapon2 PlayerPrefs key and unlockWeaponPassed(2).
                    prices.Add("-2", p.metadata.localizedPriceString);
                }else if(p.metadata.localizedTitle.Contains("Sniper")){
                    prices.Add("-4", p.metadata.localizedPriceString);
                }else if(p.metadata.localizedTitle.Contains("M16")){
                    prices.Add("-5", p.metadata.localizedPriceString);
                }else if(p.metadata.localizedTitle.Contains("M247")){
                    prices.Add("-6", p.metadata.localizedPriceString);
                }else if(p.metadata.localizedTitle.Contains("Katana")){
                    prices.Add("-7", p.metadata.localizedPriceString);
                }else if(p.metadata.localizedTitle.Contains("Tesla")){
                    prices.Add("-8", p.metadata.localizedPriceString);
                }
            }
        }
    }


    /// <summary>
    /// Only logs the reason; IsInitialized then stays false, so every buy and restore request logs
    /// a not-initialized message until InitializePurchasing is called again and succeeds.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Called by Unity IAP for each purchase to deliver, including new purchases, Apple restores
    /// and purchases the store delivers on its own. Two parallel chains map the general ID to the
    /// same number: during a restore it sets the PlayerPrefs key "char" or "weapon" plus that
    /// number to 1, otherwise it calls unlockCharacterPassed or unlockWeaponPassed with it. Both
    /// paths return Complete, unrecognized IDs included, which tells Unity IAP the transaction is
    /// finished.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log("******-------WTF-------********" + args);
        // The branch depends only on the restoring flag, which only the Apple branch of
        // RestorePurchases sets; on other platforms every delivered purchase, automatic restores
        // included, takes the else branch and so needs changeCharacter and changeWeapon assigned.
        if (restoring){
            Debug.Log("Restoring Karakterler açılıyor");
            // Comparisons use definition.id, the general ID, with ordinal matching, so the Apple
            // and Google Play IDs never matter here.
            if (String.Equals(args.purchasedProduct.definition.id, kProductSKELLY, StringComparison.Ordinal))
            {
                // Builds the key char2 from the same number BuyCharacter(2) uses; 1 is the only
                // value this method writes, and it never removes a key.
                string istenen = "char" + 2;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductPIRATE_PILT, StringComparison.Ordinal))
            {
                string istenen = "char" + 3;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductUNDEAD_YETI, StringComparison.Ordinal))
            {
                string istenen = "char" + 4;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductBRAAINS, StringComparison.Ordinal))
            {
                string istenen = "char" + 5;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductZUE, StringComparison.Ordinal))
            {
                string istenen = "char" + 6;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductCLIVE_COP, StringComparison.Ordinal))
            {
                string istenen = "char" + 8;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductWOODLEY, StringComparison.Ordinal))
            {
                string istenen = "char" + 9;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductCAPTAIN_SPACEY, StringComparison.Ordinal))
            {
                string istenen = "char" + 10;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductWIZARD_WADE, StringComparison.Ordinal))
            {
                string istenen = "char" + 11;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductWICKED_WADE, StringComparison.Ordinal))
            {
                string istenen = "char" + 12;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductDOC, StringComparison.Ordinal))
            {
                string istenen = "char" + 13;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductFRANKY_FIRE, StringComparison.Ordinal))
            {
                string istenen = "char" + 14;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductKNIGHT_KATO, StringComparison.Ordinal))
            {
                string istenen = "char" + 15;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductNINJA, StringComparison.Ordinal))
            {
                string istenen = "char" + 16;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductPUMKI, StringComparison.Ordinal))
            {
                string istenen = "char" + 17;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductASTRONAUT, StringComparison.Ordinal))
            {
                string istenen = "char" + 19;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductGIRLIE_GIRL, StringComparison.Ordinal))
            {
                string istenen = "char" + 20;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductMORTY_THE_MUMMY, StringComparison.Ordinal))
            {
                string istenen = "char" + 21;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductCHEF, StringComparison.Ordinal))
            {
                string istenen = "char" + 22;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductSWAMPY, StringComparison.Ordinal))
            {
                string istenen = "char" + 23;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductTEACHY_TESS, StringComparison.Ordinal))
            {
                string istenen = "char" + 24;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductCONVICT_1475, StringComparison.Ordinal))
            {
                string istenen = "char" + 25;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductSNOWY, StringComparison.Ordinal))
            {
                string istenen = "char" + 26;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductELF, StringComparison.Ordinal))
            {
                string istenen = "char" + 27;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductSANTA, StringComparison.Ordinal))
            {
                string istenen = "char" + 28;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductSHOTGUN, StringComparison.Ordinal))
            {
                // Weapon keys use the weapon prefix with the positive BuyWeapon number, so shotgun
                // sets weapon2 while prices holds its price under "-2".
                string istenen = "weapon" + 2;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductSNIPER, StringComparison.Ordinal))
            {
                string istenen = "weapon" + 4;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductM16, StringComparison.Ordinal))
            {
                string istenen = "weapon" + 5;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductM247, StringComparison.Ordinal))
            {
                string istenen = "weapon" + 6;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductKATANA, StringComparison.Ordinal))
            {
                string istenen = "weapon" + 7;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductTESLA, StringComparison.Ordinal))
            {
                string istenen = "weapon" + 8;
                PlayerPrefs.SetInt(istenen, 1);
            }
            else
            {
                // Unknown IDs are only logged; no flag is written for them, yet the transaction is
                // still completed below.
                Debug.Log(String.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            }
            // Returned right after the flag is written, marking the restored transaction finished
            // for Unity IAP.
            return PurchaseProcessingResult.Complete;
        }else{
            Debug.Log("Satın alma ile Karakter veya silah açılıyor");
            // Same ID-to-number mapping as the restore chain, but unlocking goes through the
            // scene's ChangeCharacter or ChangeWeapon object; for example wicked_wade calls
            // unlockCharacterPassed(12), the number BuyCharacter(12) used to buy it.
            if (String.Equals(args.purchasedProduct.definition.id, kProductSKELLY, StringComparison.Ordinal))
            {
                // The number passed is the same one used as the char PlayerPrefs suffix in the
                // restore branch, so both paths address skelly as 2.
                changeCharacter.unlockCharacterPassed(2);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductPIRATE_PILT, StringComparison.Ordinal))
            {
                changeCharacter.unlockCharacterPassed(3);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductUNDEAD_YETI, StringComparison.Ordinal))
            {
                changeCharacter.unlockCharacterPassed(4);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductBRAAINS, StringComparison.Ordinal))
            {
                changeCharacter.unlockCharacterPassed(5);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductZUE, StringComparison.Ordinal))
            {
                changeCharacter.unlockCharacterPassed(6);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductCLIVE_COP, StringComparison.Ordinal))
            {
                changeCharacter.unlockCharacterPassed(8);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductWOODLEY, StringComparison.Ordinal))
            {
                changeCharacter.unlockCharacterPassed(9);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductCAPTAIN_SPACEY, StringComparison.Ordinal))
            {
                changeCharacter.unlockCharacterPassed(10);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductWIZARD_WADE, StringComparison.Ordinal))
            {
                changeCharacter.unlockCharacterPassed(11);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductWICKED_WADE, StringComparison.Ordinal))
            {
                changeCharacter.unlockCharacterPassed(12);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductDOC, StringComparison.Ordinal))
            {
                changeCharacter.unlockCharacterPassed(13);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductFRANKY_FIRE, StringComparison.Ordinal))
            {
                changeCharacter.unlockCharacterPassed(14);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductKNIGHT_KATO, StringComparison.Ordinal))
            {
                changeCharacter.unlockCharacterPassed(15);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductNINJA, StringComparison.Ordinal))
            {
                changeCharacter.unlockCharacterPassed(16);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductPUMKI, StringComparison.Ordinal))
            {
                changeCharacter.unlockCharacterPassed(17);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductASTRONAUT, StringComparison.Ordinal))
            {
                changeCharacter.unlockCharacterPassed(19);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductGIRLIE_GIRL, StringComparison.Ordinal))
            {
                changeCharacter.unlockCharacterPassed(20);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductMORTY_THE_MUMMY, StringComparison.Ordinal))
            {
                changeCharacter.unlockCharacterPassed(21);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductCHEF, StringComparison.Ordinal))
            {
                changeCharacter.unlockCharacterPassed(22);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductSWAMPY, StringComparison.Ordinal))
            {
                changeCharacter.unlockCharacterPassed(23);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductTEACHY_TESS, StringComparison.Ordinal))
            {
                changeCharacter.unlockCharacterPassed(24);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductCONVICT_1475, StringComparison.Ordinal))
            {
                changeCharacter.unlockCharacterPassed(25);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductSNOWY, StringComparison.Ordinal))
            {
                changeCharacter.unlockCharacterPassed(26);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductELF, StringComparison.Ordinal))
            {
                changeCharacter.unlockCharacterPassed(27);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductSANTA, StringComparison.Ordinal))
            {
                changeCharacter.unlockCharacterPassed(28);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductSHOTGUN, StringComparison.Ordinal))
            {
                // Weapons go to changeWeapon with the positive weapon number, so shotgun unlocks
                // weapon 2, the same number BuyWeapon(2) received.
                changeWeapon.unlockWeaponPassed(2);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductSNIPER, StringComparison.Ordinal))
            {
                changeWeapon.unlockWeaponPassed(4);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductM16, StringComparison.Ordinal))
            {
                changeWeapon.unlockWeaponPassed(5);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductM247, StringComparison.Ordinal))
            {
                changeWeapon.unlockWeaponPassed(6);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductKATANA, StringComparison.Ordinal))
            {
                changeWeapon.unlockWeaponPassed(7);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else if (String.Equals(args.purchasedProduct.definition.id, kProductTESLA, StringComparison.Ordinal))
            {
                changeWeapon.unlockWeaponPassed(8);
                Debug.Log(String.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            }
            else
            {
                // Logged as in the restore path, and still completed below without any unlock
                // call.
                Debug.Log(String.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            }
            return PurchaseProcessingResult.Complete;
        }
        
    }


    /// <summary>
    /// Called by Unity IAP when a purchase started in BuyProductID does not succeed, including when
    /// the player cancels; it logs the store-specific ID, not the general one, and shows the reason
    /// in the alert.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(String.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        // Requires errorAlert and alertDetail to be assigned, or this callback cannot show the
        // message.
        errorAlert.SetActive(true);
        // The enum value is appended by its name, so a cancelled purchase shows Purchase Failed, a
        // blank line and then UserCancelled.
        alertDetail.text = "Purchase Failed\n\n" + failureReason;
    }
}
