/*
 * Decides when the two-player round ends. Collisions from objects tagged Player and PlayerB each
 * raise their own counter. Once both have hit, time freezes, the replay button shows and Enter
 * reloads SampleScene. While neither has hit, Enter simply reloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DeathLine : MonoBehaviour
{
    //変数宣言
    int deathCounterA = 0;
    int deathCounterB = 0;

    //リプレイボタンをインスペクター上で取得
    [SerializeField] public GameObject replayButton;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        //もしDをDeathCounterで数えて１以上だったら
        //PlayerとPlayerB、両方が死んだらゲームオーバー
        if (deathCounterA >= 1 && deathCounterB >= 1)
        {
            //停止するようにする、リプレイボタンの表示、リプレイ出来る
            Time.timeScale = 0;
            replayButton.SetActive(true);

            //リプレイボタンが有効だったらながらenter入力で
            if (replayButton.activeInHierarchy == true && Input.GetKeyDown(KeyCode.Return))
            {
                //元に戻す
                SceneManager.LoadScene("SampleScene");
                // Time.timeScale is global and outlives the scene load, which only happens at
                // frame end, so this reset still runs and keeps the reloaded scene from starting
                // frozen.
                Time.timeScale = 1;
            }
        }


        //どちらのカウンターも0の時、Enter入力で画面をリセット
        else if (deathCounterA == 0 && deathCounterB == 0)
        {
            // With only one counter nonzero, neither branch runs and Enter does nothing.
            if (Input.GetKeyDown(KeyCode.Return))
            {
                //元に戻す
                Time.timeScale = 1;
                replayButton.SetActive(false);
                SceneManager.LoadScene("SampleScene");
            }
        }

    }

    //PlayerとPlayerBがぶつかったらデスカウンターがプラス１される
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            deathCounterA = deathCounterA + 1;
            Debug.Log("A");
        }

        if (other.gameObject.tag == "PlayerB")
        {
            deathCounterB = deathCounterB + 1;
            Debug.Log("B");
        }


    }
}
