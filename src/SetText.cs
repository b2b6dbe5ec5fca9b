/*
 * Replaces the text of a serialized TextMeshPro UI label with the given string.
 */
using TMPro;
using UnityEngine;

public class SetText : MonoBehaviour
{
  [SerializeField]
  private TextMeshProUGUI _text;

  public void Set(string text)
  {
    _text.text = text;
  }
}
