/*
 * Mirrors the first player's logic on the arrow keys: Left/Right move, Up jumps and R resets
 * position. Landings on Floor1 and Floor2, ceiling hits and the DeathLine trigger all feed
 * ModifyBp. ModifyBp clamps Bp to 0–10, sends the character to the lower right when it reaches
 * zero and then refreshes the bar of child objects. Its depth counter runs on its own timer,
 * separate from the other player's.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerB : MonoBehaviour
{
    public int Bp;
    public GameObject BpBar;
    public float moveSpeed = 2.5f;
    public float jumpSpeed = 1f;

    //BoxColliderをキャッシュする為に用意する変数
    private GameObject currentFloor;

    //スコア読み込みのテキスト表示
    public Text scoreText;

    //スコア変数、スコアカウントプラス、スコアテキスト
    private int score;

    private float scoreTime;

    //Start is called before the first frame update

    void Start()
    {

        Bp = 10;

        score = 0;
        scoreTime = 0;



    }

    /// <summary>
    /// Public, unlike ModifyHp, so it can be called from other scripts; example: Bp 3 with num -3
    /// reaches 0 and the zero branch runs.
    /// </summary>
    public void ModifyBp(int num)
    {
        Bp += num;

        if (Bp >= 10)
        {
            Bp = 10;
        }
        else if (Bp <= 0)
        {
            Bp = 0;

            //Bpが0になったらSEを流し、キャラを下の位置に移動する
            GetComponent<AudioSource>().Play();
            // The respawn point sits at x = 3, opposite the first player's. It repeats on any hit
            // that leaves Bp at or below zero.
            this.transform.position = new Vector3(3, -5, 0);
        }

        UpdateBpBar();
    }

    void UpdateBpBar()
    {
        //HPフレームのオン・オフ
        for (int i = 0; i < BpBar.transform.childCount; i++)
        {

            if (Bp > i)
            {
                BpBar.transform.GetChild(i).gameObject.SetActive(true);

            }
            else
            {
                BpBar.transform.GetChild(i).gameObject.SetActive(false);
            }

        }

    }

    void UpdateScore()
    {
        scoreTime = scoreTime + Time.deltaTime;
        if (scoreTime > 2)
        {
            score = score + 1;
            scoreText.text = "地下 " + score.ToString("0000") + " 階";
            scoreTime = 0;
        }

    }

    // Update is called once per frame
    void Update()
    {
        //キーが押されている間方を制御
        if (Input.GetKey(KeyCode.RightArrow))
        {
            // Right is checked first, so holding both arrows moves right; the step is scaled by
            // deltaTime, so speed does not depend on frame rate.
            transform.Translate(moveSpeed * Time.deltaTime, 0, 0);
            GetComponent<SpriteRenderer>().flipX = false;
        }
        else if (Input.GetKey(KeyCode.LeftArrow))
        {

            transform.Translate(-moveSpeed * Time.deltaTime, 0, 0);
            GetComponent<SpriteRenderer>().flipX = true;
        }



        //スコア更新
        UpdateScore();

        //位置リセット

        if (Input.GetKeyDown(KeyCode.R))
        {
            // R is also read by the first player, so one press sends both characters to the same
            // point (0, 1, 0).
            transform.position = new Vector3(0, 1, 0);
            Debug.Log("リセット");
        }



        //ジャンプ
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            // This is an instant upward shift of jumpSpeed units, not a velocity change, and it
            // works in midair too.
            transform.Translate(0, jumpSpeed, 0);
            Debug.Log("いけぇオソウジ君！");
        }


    }


    //衝突判定を検知してBPを増減する
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Floor1")
        {
            if (other.contacts[0].normal == new Vector2(0, 1))
            {
                //床や天井処理
                currentFloor = other.gameObject;
                ModifyBp(1);

                //GetComponentでアサインを有効にして足音を入れて例文で出力
                other.gameObject.GetComponent<AudioSource>().Play();
                Debug.Log("フロアA。現時点BP量：　" + Bp.ToString());

            }


        }
        else if (other.gameObject.tag == "Floor2")
        {
            if (other.contacts[0].normal == new Vector2(0, 1))
            {

                currentFloor = other.gameObject;
                ModifyBp(-3);
                other.gameObject.GetComponent<AudioSource>().Play();
                Debug.Log("フロアB。現時点BP量：　" + Bp.ToString());

            }

        }
        else if (other.gameObject.tag == "Ceiling")
        {
            //床消失により、トゲ床から退出する必要がある
            currentFloor.GetComponent<BoxCollider2D>().enabled = false;
            // The collider of the floor last landed on is disabled first, so the character falls
            // through it, away from the ceiling, before the damage applies.
            ModifyBp(-3);
            other.gameObject.GetComponent<AudioSource>().Play();
            Debug.Log("天井だ！現時点BP量：　" + Bp.ToString());
        }
    }


    //終了線でBPがゼロになる
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "DeathLine")
        {
            //足音を終了線に入るのでそれ用の処理を行う
            GetComponent<AudioSource>().Play();

            //終了線は痛いのでBP-10
            ModifyBp(-10);
            Debug.Log("お前はもう死んでいる");
        }
    }

}
