using UnityEngine;

public class UIMonoBehaviour : MonoBehaviour {
    //Overriding the transform to be RectTransform for UI Elements
    new public RectTransform transform{
        get{
            return GetComponent<RectTransform>();
        }
        set{
            transform = value;
        }
    }
}
