/*
 * Plays a looping sprite flipbook on the attached UISprite, showing one frame every 0.2 seconds.
 * SetCat picks the frame set and its length, five frames for Catilde and four otherwise. When a
 * Catstart run finishes, Update switches to Cating, which then loops.
 */
using UnityEngine;

public class FrameUpdate : MonoBehaviour
{
    float interval = 0.2f;
    int count = 4;
    int i = 1;
    float intervalTime;
    UISprite _uiSprite;
    CatType _catType;
    public void SetCat(CatType _type)
    {
        if (_type == CatType.Catilde)
            count = 5;
        else
            count = 4;

        _catType = _type;
    }
	void Awake ()
    {
        _uiSprite = transform.GetComponent<UISprite>();
        intervalTime = interval;
        
    }

    public void Update()
    {
        intervalTime -= Time.deltaTime;
        if (intervalTime <= 0)
        {
            if (_catType == CatType.Catilde)
                _uiSprite.spriteName = string.Format("luck_draw_d1_{0}", i);
            else if (_catType == CatType.Catstart)
                _uiSprite.spriteName = string.Format("luck_draw_d2_{0}", i);
            else if (_catType == CatType.Cating)
                _uiSprite.spriteName = string.Format("luck_draw_d3_{0}", i);

            intervalTime = interval;
            i++;
            // SetCat does not reset i, so a switch continues from the current frame number. For
            // example, Catstart shows d2 frames 1 to 4, and then Cating loops d3 frames 1 to 4.
            if (i > count)
            {
                if (_catType == CatType.Catstart)
                    SetCat(CatType.Cating);
                i = 1;
                intervalTime = interval;
            }
        }
    }

}
