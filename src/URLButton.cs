/*
 * Opens store pages built from the application identifier: the publisher search term comes from
 * the identifier's first two segments, and the rating page uses the full identifier.
 */
using UnityEngine;

public class URLButton : MonoBehaviour {

    private string bundle;
    private string companyName;

    void Awake() {

        bundle = Application.identifier;
    }

    void SetCompanyName() {

        // Takes the prefix up to the second dot: for "a.b.c" the dots are at 1 and 3, giving
        // "a.b"; with fewer than two dots the whole identifier is used. A prefix with no matching
        // case leaves companyName unchanged.
        int dot = bundle.IndexOf('.', bundle.IndexOf('.') + 1);
        switch (dot < 0 ? bundle : bundle.Substring(0, dot)) {

            case "com.evrotro":
                companyName = "Northwind+Interactive";
                break;
            case "com.sellatia":
                companyName = "Contoso+Mobile";
                break;
            case "com.zalteza":
                companyName = "Fabrikam+Apps";
                break;
            case "com.renvezo":
                companyName = "Tailspin+Labs";
                break;
            case "com.bridavan":
                companyName = "Litware+Play";
                break;
        }
    }

    public void FreeGamesBtn() {
        SetCompanyName();
        if (Debug.isDebugBuild) Debug.Log(companyName);
        Application.OpenURL("market://search?q=pub:" + companyName);
    }
    public void RateUs() {
        if (Debug.isDebugBuild) Debug.Log(bundle);
        Application.OpenURL("market://details?id=" + bundle);
    }
}
