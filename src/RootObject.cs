/*
 * Serializable data holders for one country record: its names, codes, region, population, time
 * zones, currencies, languages and translated names.
 */
using System;
using System.Collections.Generic;
/// <summary>
/// Holds the country name in other languages, one string field per two-letter key.
/// </summary>
[Serializable]
    public class Translations
    {
        public string de;
        public string es;
        public string fr;
        public string ja;
        public string it;
        public string br;
        public string pt;
    }
[Serializable]
    public class RootObject
    {
        public string name;
        public List<string> topLevelDomain;
        public string alpha2Code;
        public string alpha3Code;
        public List<object> callingCodes;
        public string capital;
        public List<object> altSpellings;
        public string region;
        public string subregion;
        public int population;
        public List<object> latlng;
        public string demonym;
        /// <summary>
        /// Nullable, so a record can leave area and gini without a value instead of reading as
        /// zero.
        /// </summary>
        public double? area;
        public double? gini;
        public List<string> timezones;
        public List<object> borders;
        public string nativeName;
        public string numericCode;
        public List<Currency> currencies;
        public List<Language> languages;
        public Translations translations;
        public string flag;
        public List<object> regionalBlocs;
    }
