/*
 * Turns a UI button into a tab. Clicking it raises RaiseTabSelected with this tab, and
 * TabGameObject exposes the content object that a listener can show or hide.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class TabElement : MonoBehaviour
{
  [SerializeField]
  private GameObject _tabGameObject;
  public GameObject TabGameObject => _tabGameObject;
  public TabDelegate RaiseTabSelected;
  public delegate void TabDelegate(TabElement tab);

  private void Awake()
  {
    GetComponent<Button>().onClick.AddListener(() => RaiseTabSelected?.Invoke(this));
  }
}
