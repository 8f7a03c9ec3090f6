using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class PlayerUI : MonoBehaviour
{
    bool isRecievingDataCoroutineRunned;
    bool isMustUpdate;
    public BoardBuilder bb;

    public ScoreableEntity m_se;

    // Use this for initialization
	void Start () {
        m_handleScore.SetActive(false);
        bb = m_handleScore.GetComponent<BoardBuilder>();
        // Builds a two-sided board with a name column and three stat columns.
        bb.Init(true, 4);

        //Ставим флаг, что ещё не запущена корутина
        m_se = GetComponentInParent<ScoreableEntity>();
        isRecievingDataCoroutineRunned = false;
        isMustUpdate = false;
    }
	
	// Update is called once per frame
	void Update () {
        //Для тестов только
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            StartRecievingData();
        }
        else if (Input.GetKeyUp(KeyCode.Tab))
        {
            StopRecievingData();
        }
    }

    /// <summary>
    /// The flag stops a second coroutine from starting; a fresh request is still sent on every Tab
    /// press.
    /// </summary>
    void StartRecievingData()
    {
        //Машем флагом
        isMustUpdate = true;
        //Если ещё не запущена корутина
        if (!isRecievingDataCoroutineRunned)
        {
            //Запускаем корутину
            StartCoroutine(ScoreUpdate());
        }

        //Выдать данные
        m_se.AskToGetDataFromScoreSystem();

        //Включаем отображение
        m_handleScore.SetActive(true);
    }

    /// <summary>
    /// Обновляем каждую секунду
    /// </summary>
    /// <returns></returns>
    IEnumerator ScoreUpdate()
    {
        //Ставим флаг
        isRecievingDataCoroutineRunned = true;

        //Без конца обновляем, пока флаг в настройках не сбросим на 
        while (isMustUpdate)
        {
            //Ждём секунду
            yield return new WaitForSeconds(1);
            //В силу вступают другие процессы.
            m_se.AskToGetDataFromScoreSystem();
        }

        // Runs only after the loop exits, up to a second after Tab is released; a press in that
        // window sets isMustUpdate again, so this coroutine keeps updating.
        isRecievingDataCoroutineRunned = false;
    }

    void StopRecievingData()
    {
        //Выключаем отображение
        isMustUpdate = false;
        // Clearing isMustUpdate lets the running coroutine finish after its current one-second
        // wait.
        m_handleScore.SetActive(false);
    }

    public void ProcessData(GameObject data)
    {
        CharacterStats stats = data.GetComponent<CharacterStats>();
        // Units of this player's alliance go to the left table, the others to the right.
        bool isLeft = stats.m_alliance == m_se.GetComponent<CharacterStats>().m_alliance;
        bb.AddRecordColumns(data.name, new List<int> { stats.m_score, stats.m_kills, stats.m_deaths }, isLeft);
    }
}
