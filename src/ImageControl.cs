/*
 * Fades this object's sprite to full opacity over five seconds with DOTween; SetApha needs Start
 * to have cached the sprite first.
 */
using UnityEngine;
using DG.Tweening;

public class ImageControl : MonoBehaviour
{

  SpriteRenderer sprite;

  void Start()
  {
      sprite = this.GetComponent<SpriteRenderer>();
  }

  public void SetApha()
  {
    sprite.DOFade(1, 5);
  }
}
