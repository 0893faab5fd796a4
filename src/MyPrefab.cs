/*
 * Keeps the game's saved state in PlayerPrefs: coins, bought cars, the chosen car, stars per
 * level, the chosen category with its targets, control and sound settings, and per-level
 * statistics. Most keys and values pass through byDes.DESCryp before storage and byDes.DESUNCryp
 * after reading, so an entry is found by encrypting the same plain name again. Reading the
 * category through getCategorieIndex also rewrites the saved targets through setCategoriScene and
 * SetTargets. The star and statistics keys use the static activeCategorie and activeLevel, so both
 * must match a level before its result is recorded. Coin changes announce the new total through
 * _ChangeCoin.
 */
using UnityEngine;

public class MyPrefab : MonoBehaviour {

    #region Target
    /// <summary>
    /// Target limits for categories 0 to 3, chosen in setCategoriScene and saved as one entry by
    /// SetTargets; c1 belongs to activeCategorie 0 and c4 to 3.
    /// </summary>
    public static string c1_time_limit = "65:00";
    public static int c1_dp_limit = 1500;
    public static int c1_crash_limit = 5;

    public static string c2_time_limit = "65:00";
    public static int c2_dp_limit = 2000;
    public static int c2_crash_limit = 2;

    public static string c3_time_limit = "75:00";
    public static int c3_dp_limit = 3000;
    public static int c3_crash_limit = 1;


    public static string c4_time_limit = "70:00";
    public static int c4_dp_limit = 3500;
    public static int c4_crash_limit = 0;

    #endregion
    #region Event
    public delegate void ChangeCoin(int coin);
    /// <summary>
    /// Raised with the new total by addCoin and setCoin, so purchaseCar raises it too through
    /// setCoin. It is null without subscribers, which is why each caller checks it first.
    /// </summary>
    public static event ChangeCoin _ChangeCoin;
    #endregion

    /**
     * PlayerPrefs Controller
     * 
     * Use: Kaydı Tutar(Bütün parametler Genele Açık)
     * 
     */

    /**
     * String Controller
     */
    #region StringSystm
    public static void SetString(string key, string data) {
        key = byDes.DESCryp(key);
        data = byDes.DESCryp(data);
        PlayerPrefs.SetString(key, data);
        
    }

    /// <summary>
    /// Looks the entry up by the encrypted key and returns the stored text as it is, or defaultData
    /// when the key is missing.
    /// </summary>
    public static string GetString(string key, string defaultData) {
        key = byDes.DESCryp(key);
        return PlayerPrefs.GetString(key, defaultData);
    }
    #endregion

    /**
     * Coin Controller
     * 
     * HEADLINES : ADD - SET - GET - PURCHASE
     */
    #region CoinSystem
    //<summary>
    //Aktif Coin Sayısína ekleme yapar.
    //</summary>
    public static int addCoin(int coin) {
        // With no coin entry the default is the encrypted text of 45000, which decrypts back to
        // 45000, so a new save starts with that many coins. Example: with no entry, addCoin(500)
        // stores 45500 and returns it.
        string ref_coin = PlayerPrefs.GetString(byDes.DESCryp("para"), byDes.DESCryp("45000"));
        ref_coin = byDes.DESUNCryp(ref_coin);

        int tempCoin = System.Convert.ToInt32(ref_coin);
        tempCoin += coin;

        string refcoin = byDes.DESCryp("para");
        PlayerPrefs.SetString(refcoin, byDes.DESCryp(tempCoin.ToString()));

        // Subscribers receive the total only after it has been saved.
        if (_ChangeCoin != null)
            _ChangeCoin(tempCoin);

        return tempCoin;
    }

    //<summary>
    //Aktif Coin Sayısını Belli bir değere eşitler.
    //</summary>
    public static void setCoin(string val) {
        // val should be integer text: it is saved first and only parsed afterwards to pass a
        // number to _ChangeCoin.
        string refcoin = byDes.DESCryp("para");
        PlayerPrefs.SetString(refcoin, byDes.DESCryp(val));
        
        if (_ChangeCoin != null)
            _ChangeCoin(System.Convert.ToInt32(val));
      
    }

    //<summary>
    //Aktif Coin Sayısını Alır.
    //</summary>
    public static int getCoin() {
        string refcoin = byDes.DESCryp("para");
        // Same 45000 default as addCoin and isValidPurchase, so all three agree on a fresh save.
        string ref_coin = PlayerPrefs.GetString(refcoin, byDes.DESCryp("45000"));
        ref_coin = byDes.DESUNCryp(ref_coin);

        return System.Convert.ToInt32(ref_coin);

    }

    //<summary>
    //Araba Prefab ID üzerinden arabanın satın alınıp alınmadığını kontrol eder.
    //</summary>
    public static bool isPurchaseCar(string carPrefabID) {
        // Each car has its own entry, keyed by the encrypted text of prch plus the ID; a missing
        // entry means the car is not bought.
        string refName = byDes.DESCryp("prch" + carPrefabID);
        string purch = PlayerPrefs.GetString(refName, string.Empty);

        if (purch == string.Empty)
            return false;

        purch = byDes.DESUNCryp(purch);
        // Only the exact text written by purchaseCar counts. A value that fails to decrypt comes
        // back empty and gives false.
        if (purch == "purch")
            return true;
        else
            return false;
    }

    //<summary>
    //Araba Prefab ID üzerinden Arabayı satın alır. 
    //purchasePrice ile satın alma fiyatı arasında bir validasion gerçekleştirir.
    //</summary>
    public static bool purchaseCar(string carPrefabID) {
        // The price comes from prcstt.getCarPrice as text and is parsed here. The car is bought
        // only when coins minus price stays at zero or above. Example: 45000 coins and a price of
        // 30000 leave 15000, which is saved before the car is marked as bought.
        string _price = prcstt.getCarPrice(carPrefabID);
        int purchasePrice = System.Convert.ToInt32(_price);

        int activecoin = getCoin();
        int coin = activecoin - purchasePrice;
        if (coin < 0)
            return false;

        // The coins are saved and _ChangeCoin is raised before the purchase flag is written.
        setCoin(coin.ToString());

        string d_carPrefabID = byDes.DESCryp("prch" + carPrefabID);
        string d_carPrefabIDval = byDes.DESCryp("purch");
        PlayerPrefs.SetString(d_carPrefabID, d_carPrefabIDval);
        return true;
    }

    //<summary>
    //Purchase Price parametresiyle gelen "int" fiyat karşılaştırcıdır.
    //</summary>
    public static bool isValidPurchase(int price) {
        // Compares the price with the saved coins without changing them; a price equal to the
        // total counts as valid.
        string refcoin = byDes.DESCryp("para");
        string ref_coin = PlayerPrefs.GetString(refcoin, byDes.DESCryp("45000"));
        ref_coin = byDes.DESUNCryp(ref_coin);
        int tempCoin = System.Convert.ToInt32(ref_coin);
        if (tempCoin >= price)
            return true;
        else
            return false;
    }
    #endregion

    /**
     * Active Car System
     * 
     *  HEADLINES : SET - GET
     *  
     *  Use : İçerisinde Aracın Prefab Ziyaretçisini Barındırır.
     * 
     */
    #region ActiveCar
    public static void setActiveCar(string carname) {
        // Stores the name that getActiveCar returns. Until something is saved, getActiveCar
        // returns its fixed default name.
        string refname = byDes.DESCryp("act_carname");
        string datacar = byDes.DESCryp(carname);
        PlayerPrefs.SetString(refname, datacar);
    }
    public static string getActiveCar() {
        string refname = byDes.DESCryp("act_carname");
        // The default is encrypted first, so the single decrypt below works whether or not an
        // entry exists. The same pattern is used by the other getters here.
        string datacar = byDes.DESCryp("bmw");
        datacar = PlayerPrefs.GetString(refname, datacar);
        return byDes.DESUNCryp(datacar);
    }
    #endregion

    /**
     * Yıldız Alan Sistemi
     * 
     */
    #region StarSystm
    public static int activeCategorie = 0;
    /// <summary>
    /// Level index that addStarV2 and recordLevelStatics put into their keys; it must be set to the
    /// finished level first. Every getCategorieIndex call overwrites activeCategorie above.
    /// </summary>
    public static int activeLevel = 0;

    public static int getStars() {

        // Total stars over all levels; it defaults to 0 and grows only through addStars.
        string refstars = byDes.DESCryp("STARS");
        string stars = PlayerPrefs.GetString(refstars, byDes.DESCryp("0"));
        stars = byDes.DESUNCryp(stars);
        return System.Convert.ToInt32(stars);
    }
    public static void addStars(int incStars) {
        // Adds to the saved total instead of replacing it: a saved 10 plus 3 stores 13.
        int preStar = getStars();
        incStars = incStars + preStar;
        string refstars = byDes.DESCryp("STARS");
        PlayerPrefs.SetString(refstars, byDes.DESCryp(incStars.ToString()));

    }

    public static int getLevelStar(int level) {
        // The per-level key holds the category, a dash, the level and a fixed suffix, so the same
        // level number in two categories keeps separate stars. Calling getCategorieIndex here also
        // refreshes activeCategorie and the saved targets.
        string rf_data = byDes.DESCryp(getCategorieIndex().ToString() + "-" + level.ToString() + "_lvxstr");
        string ld_data = PlayerPrefs.GetString(rf_data, byDes.DESCryp("0"));
        ld_data = byDes.DESUNCryp(ld_data);

        // A missing entry decrypts to 0, the same as a level that was never scored.
        if (ld_data == "0")
            return 0;

        return System.Convert.ToInt32(ld_data);
    }

    /// <summary>
    /// Keeps the best star count per level and adds only the improvement to the total. Example: a
    /// level saved with 2 stars and then played for 3 adds 1 to the total and saves 3. Played for
    /// 1, the difference is -1, so the total, the level entry and the statistics all stay as they
    /// were.
    /// </summary>
    public static void addStarV2(int star, string time, string dp, string crash) {
        int levelno = activeLevel;

        // Uses activeLevel rather than a parameter, so activeLevel must match the level just
        // finished.
        string ref_data = byDes.DESCryp(getCategorieIndex().ToString() + "-" + levelno.ToString() + "_lvxstr");
        string data = star.ToString();
        data = byDes.DESCryp(data);

        string df_data = byDes.DESCryp("0");

        string l_data = PlayerPrefs.GetString(ref_data, df_data);
        l_data = byDes.DESUNCryp(l_data);
        // 0 stands both for a missing entry and a stored 0. A result of 0 stars takes this branch
        // again, saves 0, adds nothing and still records statistics.
        if (l_data == "0") {
            Debug.Log("ilk score");
            PlayerPrefs.SetString(ref_data, data);
            addStars(star);
            recordLevelStatics(time, dp, crash);
        } else {
            int lv_star = System.Convert.ToInt32(l_data);
            int newstar = star - lv_star;
            Debug.Log(lv_star + "(-)" + star + "=" + newstar);
            if (newstar > 0) {
                Debug.Log("ekledim");
                addStars(newstar);
                PlayerPrefs.SetString(ref_data, data);
                recordLevelStatics(time, dp, crash);
            }
        }

    }

    /// <summary>
    /// Snapshot of the total, taken when initStarSystm runs; addStars does not refresh it.
    /// </summary>
    public static int gStars;
    public static void initStarSystm() {
        gStars = getStars();
    }
    #endregion

    /**
     * Drift kazanma sistemi
     * 
     */

    public static int getDriftValue() {
        // Returns 15, 25, 35 or 40 for categories 0 to 3, and 1 for any other index. The category
        // is read through getCategorieIndex, so the saved targets are rewritten as well.
        switch (getCategorieIndex()) {
            case 0:
                return 15;
            case 1:
                return 25;

            case 2:
                return 35;
            case 3:
                return 40;
        }
        return 1;
    }
    /**
     * Kategori Seçimi
     */
    #region CategoriSeciimi
    public static int getCategorieIndex() {
        string refindex = byDes.DESCryp("CATEGORI");
        string datacat = PlayerPrefs.GetString(refindex, byDes.DESCryp("0"));
        datacat = byDes.DESUNCryp(datacat);
        // Also updates activeCategorie, which the statistics keys read.
        activeCategorie = System.Convert.ToInt32(datacat);
        // Every read of the category rewrites the saved targets for it.
        setCategoriScene();
        return activeCategorie;
    }
    public void cartcurt() {

    }
    public static void setCategoriScene() {
        // An index outside 0 to 3 leaves the saved targets unchanged.
        switch (activeCategorie) {
            case 0:
                SetTargets(c1_time_limit, c1_dp_limit.ToString(), c1_crash_limit.ToString());
                break;
            case 1:
                SetTargets(c2_time_limit, c2_dp_limit.ToString(), c2_crash_limit.ToString());
                break;
            case 2:
                SetTargets(c3_time_limit, c3_dp_limit.ToString(), c3_crash_limit.ToString());
                break;
            case 3:
                SetTargets(c4_time_limit, c4_dp_limit.ToString(), c4_crash_limit.ToString());
                break;
        }
    }
    /// <summary>
    /// Saves the index, updates activeCategorie and stores the matching targets in one step.
    /// </summary>
    public static void setCategorieIndex(int index) {
        string refindex = byDes.DESCryp("CATEGORI");
        PlayerPrefs.SetString(refindex, byDes.DESCryp(index.ToString()));
        activeCategorie = index;
        setCategoriScene();

    }
    #endregion
    
    /**
     * Hedef Sistemi
     */
    #region TargetSystm
    public static void SetTargets(string time, string dp, string crash) {
        string refer = byDes.DESCryp("targets");
        // All three targets go into one entry joined by underscores, for example 65:00_1500_5 for
        // category 0. GetTargets splits them back in the same order.
        string carry = time + "_" + dp + "_" + crash;
        carry = byDes.DESCryp(carry);
        PlayerPrefs.SetString(refer, carry);
    }

    public static carView.raceData GetTargets() {
        // carry is a struct filled field by field; each path sets every field before returning it.
        carView.raceData carry;


        string refer = byDes.DESCryp("targets");
        string data = PlayerPrefs.GetString(refer, string.Empty);

        // With no saved targets, the fields fall back to 0:0, 0 and 0.
        if (data != string.Empty) {
            data = byDes.DESUNCryp(data);
            // The time text must contain no underscore, or the split shifts dp and crash out of
            // place.
            string[] segmentArray = data.Split('_');
            carry.time = segmentArray[0];
            carry.dp = System.Convert.ToInt32(segmentArray[1]);
            carry.crash = System.Convert.ToInt32(segmentArray[2]);
            return carry;
        }

        carry.time = "0:0";
        carry.crash = 0;
        carry.dp = 0;
        return carry;
    }
    #endregion

    /**
     * Settings Controll
     * 
     */
    #region settiings
    //<summary>
    // Control Setting Selector
    //</summary>
    public static int getControlSelect() {
        // The settings use the same encrypted pattern. Control selection, control style and
        // quality default to 0, and music and sfx default to 1.
        string contSel = byDes.DESCryp("control");
        string data_val = byDes.DESCryp("0");
        string val = PlayerPrefs.GetString(contSel, data_val);
        val = byDes.DESUNCryp(val);
        return System.Convert.ToInt32(val);
    }
    public static void setControlSelect(int control) {
        string contSel = byDes.DESCryp("control");
        string data_val = byDes.DESCryp(control.ToString());
        PlayerPrefs.SetString(contSel, data_val);
    }

    public static int getControlStyle() {
        string contSty = byDes.DESCryp("controlstyle");
        string data_val = byDes.DESCryp("0");
        string val = PlayerPrefs.GetString(contSty, data_val);
        val = byDes.DESUNCryp(val);

        return System.Convert.ToInt32(val);
    }
    public static void setControlStyle(int leftright) {
        string contSel = byDes.DESCryp("controlstyle");
        string data_val = byDes.DESCryp(leftright.ToString());
        PlayerPrefs.SetString(contSel, data_val);
    }
    //<summary>
    //Music Acma Kapama Soundu Kontrol eder
    //</summary>
    public static int getMusicState() {
        string refmusic = byDes.DESCryp("music");
        string dtstate = byDes.DESCryp("1");
        string state = PlayerPrefs.GetString(refmusic, dtstate);
        state = byDes.DESUNCryp(state);
        return System.Convert.ToInt32(state);
    }
    public static void setMusicState(int state) {
        string reference = byDes.DESCryp("music");
        string datastate = byDes.DESCryp(state.ToString());
        PlayerPrefs.SetString(reference, datastate);
    }

    public static int getSfxState() {
        string refmusic = byDes.DESCryp("sfx");
        string dtstate = byDes.DESCryp("1");
        string state = PlayerPrefs.GetString(refmusic, dtstate);
        state = byDes.DESUNCryp(state);
        return System.Convert.ToInt32(state);
    }
    public static void setSfxState(int state) {
        string reference = byDes.DESCryp("sfx");
        string datastate = byDes.DESCryp(state.ToString());
        PlayerPrefs.SetString(reference, datastate);
    }

    //<summary>
    //Kalite Kontrolü
    //</summary>

    public static int getQuality() {
        string qlt = byDes.DESCryp("quality");
        string dts = byDes.DESCryp("0");
        string val = PlayerPrefs.GetString(qlt, dts);
        val = byDes.DESUNCryp(val);
        return System.Convert.ToInt32(val);
    }
    public static void setQuality(int val) {
        string qlt = byDes.DESCryp("quality");
        string dts = byDes.DESCryp(val.ToString());
        PlayerPrefs.SetString(qlt, dts);
    }

    //<summary>
    //Touch ve Gyro Controller
    //</summary>
    public static void setGyroSens(float val) {
        // Sensitivities are saved as plain floats under unencrypted keys, unlike the other
        // settings.
        PlayerPrefs.SetFloat("GYRO", val);
    }

    public static void setTouchSens(float val) {
        PlayerPrefs.SetFloat("TOUCH", val);
    }

    public static float getGyroSens(float Defaultval) {
        return PlayerPrefs.GetFloat("GYRO", Defaultval);
    }
    public static float getCalcGyroSens(float Defaultval) {
        // Maps the saved value onto a wider range: 0 gives 10, 0.5 gives 65 and 1 gives 120.
        return (PlayerPrefs.GetFloat("GYRO", Defaultval) * 110f) + 10f;
    }

    public static float getTouchSens(float Defaultval) {
        return PlayerPrefs.GetFloat("TOUCH", Defaultval);
    }

    public static float getCalcTouchSens(float Defaultval) {
        // Same scaling as getCalcGyroSens, applied to the touch value.
        return (PlayerPrefs.GetFloat("TOUCH", Defaultval) * 110f) + 10f;
    }
    #endregion

    /**
     * Statistics Controller
     */
    #region levelStasticsControl
    //<summary>
    //Level Geçme Durumunda Hedeflerin tutulduğu sistemdir.
    //</summary>
    public static void recordLevelStatics(string time, string dp, string crsh) {

        // The key holds the category, the level and a fixed suffix, taken from activeCategorie and
        // activeLevel as they stand. The value joins time, dp and crash with * in that order.
        string refrs = activeCategorie.ToString() + "_" + activeLevel + "_statics";
        refrs = byDes.DESCryp(refrs);
        string dtsts = time + "*" + dp + "*" + crsh;
        dtsts = byDes.DESCryp(dtsts);

        PlayerPrefs.SetString(refrs, dtsts);
    }

    /// <summary>
    /// Returns the decrypted time*dp*crash text for level lv in the current activeCategorie, or an
    /// empty string when that level has no entry.
    /// </summary>
    public static string getRecordLevelStatics(int lv) {
        string refrs = activeCategorie.ToString() + "_" + lv + "_statics";
        refrs = byDes.DESCryp(refrs);

        string data = PlayerPrefs.GetString(refrs, string.Empty);
        if (data != string.Empty) {
            data = byDes.DESUNCryp(data);
            return data;
        }
        return string.Empty;

    }
    #endregion
}
