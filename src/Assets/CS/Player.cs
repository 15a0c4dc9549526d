/*
 * Drives the first character and its health and depth display. Update reads A/D, Space and R for
 * movement, jump and position reset, and advances the depth counter. The collision callbacks turn
 * landings, ceiling hits and the DeathLine trigger into health changes. Every change goes through
 * ModifyHp, which clamps the value to 0–10, handles reaching zero and then redraws the HP bar, so
 * the bar always matches the value.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Kept within 0 to 10 by ModifyHp; Start overwrites any Inspector value with 10.
    /// </summary>
    public int Hp;
    public GameObject HpBar;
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

        Hp = 10;

        score = 0;
        scoreTime = 0;



    }

    void ModifyHp(int num)
    {
        Hp += num;

        // Example: Hp 2 with num -3 gives -1, which is raised to 0 and takes the zero branch; Hp
        // 10 with num 1 gives 11, which is capped at 10.
        if (Hp >= 10)
        {
            Hp = 10;
        }
        else if (Hp <= 0)
        {
            Hp = 0;

            //Hpが0になったらSEを流し、キャラを下の位置に移動する
            GetComponent<AudioSource>().Play();
            // This runs on every hit that leaves Hp at or below zero, so further damage while
            // already at 0 replays the sound and moves the character back here again.
            this.transform.position = new Vector3(-3, -5, 0);
        }

        UpdateHpBar();
    }

    void UpdateHpBar()
    {
        //HPフレームのオン・オフ
        for (int i = 0; i < HpBar.transform.childCount; i++)
        {

            // Child i shows while Hp exceeds i, so Hp 4 lights children 0 to 3 and hides the rest.
            if (Hp > i)
            {
                //有効
                HpBar.transform.GetChild(i).gameObject.SetActive(true);

            }
            else
            {
                //無効
                HpBar.transform.GetChild(i).gameObject.SetActive(false);
            }

        }

    }

    void UpdateScore()
    {
        scoreTime = scoreTime + Time.deltaTime;
        if (scoreTime> 2)
        {
            //スコアの処理、２秒ごとに1プラスで増える
            score = score + 1;
            scoreText.text = "地下 " + score.ToString("0000") + " 階";
            // Resetting to zero instead of subtracting 2 drops the overshoot, so each step takes
            // slightly more than 2 seconds; score 7 shows as 0007.
            scoreTime = 0;
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        //キーが押されている間方を制御
        if (Input.GetKey(KeyCode.D))
        {
            transform.Translate(moveSpeed * Time.deltaTime, 0, 0);
            GetComponent<SpriteRenderer>().flipX = false;
        }
        else if (Input.GetKey(KeyCode.A))
        {

            transform.Translate(-moveSpeed * Time.deltaTime, 0, 0);
            GetComponent<SpriteRenderer>().flipX = true;
        }
        

        //スコア更新
        UpdateScore();
   
        //位置リセット

        if (Input.GetKeyDown(KeyCode.R))
        {
            transform.position = new Vector3(0, 1, 0);
            Debug.Log("リセット");
        }
   
        

        //ジャンプ

        if (Input.GetKeyDown(KeyCode.Space))
        {
            transform.Translate(0, jumpSpeed, 0);
            Debug.Log("いけぇオソウジ君！");
        }

    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Floor1")
        {
            // Only a contact whose normal points straight up counts, meaning the character landed
            // on top of the floor rather than touching its side or underside.
            if (other.contacts[0].normal == new Vector2(0, 1))
            {
                //床や天井処理
                currentFloor = other.gameObject;
                ModifyHp(1);

                //GetComponentでアサインを有効にして足音を入れて例文で出力
                other.gameObject.GetComponent<AudioSource>().Play();
                Debug.Log("フロアA。現時点HP量：　" + Hp.ToString());

            }


        }
        else if (other.gameObject.tag == "Floor2")
        {
            if (other.contacts[0].normal == new Vector2(0, 1))
            {
                currentFloor = other.gameObject;
                ModifyHp(-3);
                other.gameObject.GetComponent<AudioSource>().Play();
                Debug.Log("フロアB。現時点HP量：　" + Hp.ToString());

            }


        }
        else if (other.gameObject.tag == "Ceiling")
        {
            //床消失により、トゲ床から退出する必要がある
            currentFloor.GetComponent<BoxCollider2D>().enabled = false;
            ModifyHp(-3);
            other.gameObject.GetComponent<AudioSource>().Play();
            Debug.Log("天井だ！現時点HP量：　" + Hp.ToString());

        }
    }


    //終了線でHPがゼロになる
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "DeathLine")
        {
            //足音を終了線に入るのでそれ用の処理を行う
            GetComponent<AudioSource>().Play();

            //終了線は痛いのでHP-10
            ModifyHp(-10);
            Debug.Log("お前はもう死んでいる");
        }
    }
}
