// Stand-in of the CMP GDPR plug-in's CMPGDPRUtils: tells from the machine's locale (LC_ALL, else
// LANG, e.g. de_DE.UTF-8 -> DE) whether the country is one where GDPR is enforced (EU, EEA, UK).
using System;
using System.Linq;

public class CMPGDPRUtils
{
    static readonly string[] gdprCountries =
    {
        "AT", "BE", "BG", "HR", "CY", "CZ", "DK", "EE", "FI", "FR", "DE", "GR", "HU", "IE", "IT", "LV", "LT", "LU",
        "MT", "NL", "PL", "PT", "RO", "SK", "SI", "ES", "SE", "IS", "LI", "NO", "GB"
    };

    static CMPGDPRUtils instance;

    public static CMPGDPRUtils Instance
    {
        get { return instance ?? (instance = new CMPGDPRUtils()); }
    }

    public bool checkIsGDPREnforcedCountry()
    {
        string locale = Environment.GetEnvironmentVariable("LC_ALL");
        if (string.IsNullOrEmpty(locale))
            locale = Environment.GetEnvironmentVariable("LANG");
        if (string.IsNullOrEmpty(locale))
            return false;
        // language_COUNTRY.codeset@modifier
        string name = locale.Split('.', '@')[0];
        int underscore = name.IndexOf('_');
        if (underscore < 0)
            return false;
        return gdprCountries.Contains(name.Substring(underscore + 1).ToUpperInvariant());
    }
}
