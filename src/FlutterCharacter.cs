/*
 * Spawns floating text labels by cloning a hidden template child, AddLable, under this object.
 * Each clone goes to its LableItemMove together with the target, the UI camera and the UIRoot
 * found among the parents. Awake publishes the component through the static Instance, so the last
 * one to wake wins. Awake also hides the template so only clones are seen.
 */
using UnityEngine;
public class FlutterCharacter : MonoBehaviour
{
    [SerializeField]
    private GameObject AddLable;
    private Camera UICamera;
    private UIRoot mUIRoot;
    private float Fomat = 16;

    public static FlutterCharacter Instance;

    void Awake()
    {
        Instance = this;
        if (AddLable == null)
        {
            AddLable = transform.Find("AddLable").gameObject;
        }
        AddLable.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        UICamera = GetComponentInParent<Camera>();
        mUIRoot = GetComponentInParent<UIRoot>();
    }

    public void AddText(Transform target, float offset, string number, int type, int numbertype = 0)
    {
        // The start point is the target's world x and y, plus offset on y, with z 0, and it
        // becomes the clone's local position.
        Vector3 tempTarget = new Vector3(target.transform.position.x, target.transform.position.y + offset, 0);

        GameObject go = Instantiate(AddLable.gameObject);
        if (go == null)
            return;
        go.SetActive(true);
        go.transform.parent = transform;
        go.transform.localPosition = tempTarget;
        go.transform.localEulerAngles = Vector3.zero;
        // The factor shrinks with distance to the main camera: 16 over 8 units gives 2, and over
        // 32 gives 0.5. It is passed to Init while the clone keeps unit scale.
        float localScale = (Fomat / Vector3.Distance(target.position, Camera.main.transform.position));
        go.transform.localScale = Vector3.one;
        LableItemMove fm = go.GetComponent<LableItemMove>();
        fm.Init(target, offset, UICamera, mUIRoot, number, type, localScale, numbertype);
    }

    //播报倒计时
    public void AddCountDownText(Transform target, float offset, int number)
    {
        // Same placement as AddText, but no distance factor is computed and the number goes to
        // InitCountDown.
        Vector3 tempTarget = new Vector3(target.transform.position.x, target.transform.position.y + offset, 0);
        GameObject go = Instantiate(AddLable.gameObject);
        if (go == null)
            return;
        go.SetActive(true);
        go.transform.parent = transform;
        go.transform.localPosition = tempTarget;
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.localScale = Vector3.one;
        LableItemMove fm = go.GetComponent<LableItemMove>();
        fm.InitCountDown(target, offset, UICamera, mUIRoot, number);
    }
}
