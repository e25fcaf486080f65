/*
 * Reports the plane's contacts: a solid hit on layer 8 loses, entering a layer-10 trigger wins
 * level 2, and each layer-11 score point is counted once.
 */
using UnityEngine;

public class HitCollision : MonoBehaviour
{
    public Sprite pass_green;
    private void OnCollisionEnter(Collision collision)
    {
        print(collision.gameObject.layer);
        if (collision.gameObject.layer == 8)
        {
            GameController.Instance.GameLose();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        //关卡2 通过山脉
        if (other.gameObject.layer == 10 && Common.cur_lv == 2)
        {
            GameController.Instance.GameWin();
            return;
        }
        //通过记分点
        if (other.gameObject.layer == 11 && other.gameObject.tag != "pass")
        {
            // Tagging the point "pass" before hiding it means a point already counted is ignored
            // if it is entered again.
            other.gameObject.tag = "pass";
            other.gameObject.SetActive(false);
            SoundManager.Instance.PlaySound("pass");
            Plane.Instance.OpenNextScorePoint();
        }
    }
}
