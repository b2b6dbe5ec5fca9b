using UnityEngine;

public class MainMenuTabs : MonoBehaviour
{
  [SerializeField]
  private TabElement[] _tabs;

  // Start is called once before the first execution of Update after the MonoBehaviour is created
  public void Start()
  {
    foreach (TabElement tab in _tabs)
    {
      tab.RaiseTabSelected += OnTabSelected;
    }
    OnTabSelected(_tabs[0]);
  }

  public void OnDestroy()
  {
    foreach (TabElement tab in _tabs)
    {
      tab.RaiseTabSelected -= OnTabSelected;
    }
  }

  /// <summary>
  /// This matches TabElement.TabDelegate, so it can be assigned to RaiseTabSelected.
  /// </summary>
  public void OnTabSelected(TabElement tab)
  {
    foreach (TabElement other in _tabs)
    {
      other.TabGameObject.SetActive(other == tab);
    }
  }
}
