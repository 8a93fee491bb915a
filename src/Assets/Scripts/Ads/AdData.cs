/*
 * Serializable fields of one promotional ad, filled from a JSON response.
 */
using UnityEngine;
[System.Serializable]
public class AdData
{
    public int id;
    public string url;
    public string banner;
    public string yayinDurum;
    public string icon;
    public string oyunadi;
    public string yazi;
}
