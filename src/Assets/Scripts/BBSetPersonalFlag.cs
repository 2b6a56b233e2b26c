/*
 * Two seconds after start, loads a Resources texture named by the saved "countryCode" preference
 * and applies it to the flag's material; the code "XX" loads the "NULL" resource instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class BBSetPersonalFlag : MonoBehaviour {

    public MeshRenderer personalFlag;

    IEnumerator Start() {

        yield return new WaitForSeconds(2);

        String getCountryCode = PlayerPrefs.GetString("countryCode");

        Debug.Log("getCountryCode" + getCountryCode);
        Texture2D tex;

        if (getCountryCode == "XX") {

            tex = Resources.Load("NULL") as Texture2D;

        }
        else {

            tex = Resources.Load(getCountryCode) as Texture2D;
        }

        personalFlag.material.mainTexture = tex;

    }

    // Update is called once per frame
    void Update() {

    }
}
