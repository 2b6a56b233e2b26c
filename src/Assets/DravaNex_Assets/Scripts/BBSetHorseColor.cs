/*
 * Applies saved horse and jockey color choices once, at Awake. Two PlayerPrefs indices pick
 * textures from the arrays, and razzaHorse decides which breed's pair of renderers receives them.
 */
using UnityEngine;

public class BBSetHorseColor : MonoBehaviour {

    public RazzaHorse razzaHorse;

    public Texture[] hanoverianTexutureList;
    public Texture[] arabianTexutureList;

    public SkinnedMeshRenderer hanoverianMeshRenderer;
    public SkinnedMeshRenderer arabianMeshRenderer;


    public Texture[] jokeyTexutureList;

    public SkinnedMeshRenderer hanoverianJOKEYMeshRenderer;
    public SkinnedMeshRenderer arabianJOKEYMeshRenderer;

    // Use this for initialization
    void Awake() {

        // GetInt returns 0 for an unsaved key, so the first texture is the default. Both indices
        // must fall inside their arrays.
        int tempCode = PlayerPrefs.GetInt("HORSE_COLOR_CODE");
        int tempCodeJock = PlayerPrefs.GetInt("JOKEY_COLOR_CODE");

        switch (razzaHorse) {

            case RazzaHorse.hanoverian:
                hanoverianMeshRenderer.material.mainTexture = hanoverianTexutureList[tempCode];
                // Both breeds share the jockey texture list, indexed by the separate jockey code.
                hanoverianJOKEYMeshRenderer.material.mainTexture = jokeyTexutureList[tempCodeJock];
                break;

            case RazzaHorse.arabian:
                arabianMeshRenderer.material.mainTexture = arabianTexutureList[tempCode];
                arabianJOKEYMeshRenderer.material.mainTexture = jokeyTexutureList[tempCodeJock];
                break;
        }
    }

    // Update is called once per frame
    void Update() {

    }

    public enum RazzaHorse {
        hanoverian,
        arabian
    }
}
