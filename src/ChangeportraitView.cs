/*
 * A closable panel: clicking its border or any child of Grid that exists when Start runs hides it,
 * and Show and Hide toggle its GameObject.
 */
using DMProtocol;
using UnityEngine;

public class ChangeportraitView : MonoBehaviour
{
    [SerializeField]
    private GameObject baseborder;
    [SerializeField]
    private Transform Grid;

    void Start()
    {
        UIEventListener.Get(baseborder).onClick = Close;
        SetUI();
    }

    public void SetUI()
    {
        // Children added after Start are not wired unless SetUI is called again.
        for (int i = 0; i < Grid.childCount; i++)
        {
            UIEventListener.Get(Grid.GetChild(i).gameObject).onClick = Close; 
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void Close(GameObject obj)
    {
        Hide();
    }
}
