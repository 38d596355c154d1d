/*
 * Fills the dropdown on the same object with country names fetched over HTTP. Start clears any
 * existing options and starts a coroutine that waits for the GET request, parses the JSON body
 * into an array and adds one option per country, sorted by name. Currency, Language and
 * CountriesList are serializable shapes for the JSON fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.Networking;
using Newtonsoft.Json.Linq;
using System.Text;

public class Countries : MonoBehaviour
{
    public Dropdown ddlCountries;

    // Use this for initialization
    void Start()
    {
        // Replaces any inspector-assigned reference with the Dropdown on this object.
        ddlCountries = GetComponent<Dropdown>();
        ddlCountries.ClearOptions();
        StartCoroutine(GetCountries());
    }

    IEnumerator GetCountries()
    {
        string getCountriesUrl = "https://restcountries.eu/rest/v2/all";
        using (UnityWebRequest www = UnityWebRequest.Get(getCountriesUrl))
        {
            yield return www.Send();

            // On a network or HTTP error the error is only logged, and the dropdown stays empty.
            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
            }
            else
            {
                if (www.isDone)
                {
                    // The raw response bytes are decoded as UTF-8 before parsing.
                    string json = Encoding.UTF8.GetString(www.downloadHandler.data);
                    Debug.Log(json);

                    RootObject[] countries = JsonHelper.getJsonArray<RootObject>(json);                    
                    ddlCountries.options.AddRange
                    (
                      (from c in countries
                        orderby c.name
                      select new Dropdown.OptionData() { text = c.name })
                      .ToList()
                    );
                    // Selects the first, alphabetically smallest name.
                    ddlCountries.value = 0;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

}

[System.Serializable]
public class Currency
{
    public string code;
    public string name;
    public string symbol;
}

[System.Serializable]
public class Language
{
    public string iso639_1;
    public string iso639_2;
    public string name;
    public string nativeName;
}

[System.Serializable]
public class CountriesList
{
    public List<RootObject> Countries;
}
