using UnityEngine;

public class MainMenuTabs : MonoBehaviour
{
  [SerializeField]
  private TabElement[] _tabs;

  // Start is called once before the first execution of Update after the MonoBehaviour is created
  public void Start()
  {
  }

  public void OnDestroy()
  {
  }

  /// <summary>
  /// This matches TabElement.TabDelegate, so it can be assigned to RaiseTabSelected.
  /// </summary>
  public void OnTabSelected(TabElement tab)
  {
  }
}
