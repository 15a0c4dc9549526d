using UnityEngine;
using UnityEngine.SceneManagement;

public class Rule : MonoBehaviour
{

    //ルール表示用の変数
    public GameObject RuleButton;

    // Start is called before the first frame update
    void Start()
    {
        //タイマースピードを止める、ルール表示
        Time.timeScale = 0;
        // At timeScale 0 nothing moves, but Update still runs and can read Enter.
        RuleButton.SetActive(true);

    }

    // Update is called once per frame
    void Update()
    {

           //ルール表示かつEnter入力で終了、ゲーム開始
           if (RuleButton.activeInHierarchy == true && Input.GetKeyDown(KeyCode.Return))
           {
               RuleButton.SetActive(false);
               // timeScale is global and survives the scene load, so it is set back to 1 before
               // loading.
               Time.timeScale = 1;
               SceneManager.LoadScene("SampleScene");
           }
    }

}
