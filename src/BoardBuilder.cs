/*
 * Builds and fills a score table on the UI. Init creates, under a left area and optionally a right
 * one, a record object with a fixed number of columns. Each column is topped by a header: a
 * "Player" text in column 0 and a sprite in the others. AddRecordColumns appends one text per
 * column for a row on the chosen side. Clear removes those rows but keeps the headers, while
 * ClearFull removes the headers too. Init must run first, since the other methods read the column
 * lists it fills.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;


public partial class BoardBuilder : MonoBehaviour
{
    /// <summary>
    /// Header sprites for the image columns: sprite i goes into column i + 1, so it needs at least
    /// one fewer entry than the column count passed to Init.
    /// </summary>
    public List<Sprite> m_images;

    // Use this for initialization
    void Start ()
    {     
    }

    public void ClearFull()
    {
        // Destroy only takes effect at the end of the frame, so child indices stay stable while
        // the loop walks from 0 up to the child count taken at the start.
        for (int i = 0; i < m_leftListColumn.Count; i++)
        {
            for (int j = m_leftListColumn[i].transform.childCount, k = 0; k < j; k++)
            {
                Destroy(m_leftListColumn[i].transform.GetChild(k).gameObject);
            }
        }

        for (int i = 0; i < m_rightListColumn.Count; i++)
        {
            for (int j = m_rightListColumn[i].transform.childCount, k = 0; k < j; k++)
            {
                Destroy(m_rightListColumn[i].transform.GetChild(k).gameObject);
            }
        }
    }

    public void Clear()
    {
        //Чистим всё до заголовка
        for (int i = 0; i < m_leftListColumn.Count; i++)
        {
            // Starting at k = 1 keeps child 0, the header that InitByArea placed in each column.
            for (int j = m_leftListColumn[i].transform.childCount, k = 1; k < j; k++)
            {
                Destroy(m_leftListColumn[i].transform.GetChild(k).gameObject);
            }
        }

        for (int i = 0; i < m_rightListColumn.Count; i++)
        {
            for (int j = m_rightListColumn[i].transform.childCount, k = 1; k < j; k++)
            {
                Destroy(m_rightListColumn[i].transform.GetChild(k).gameObject);
            }
        }
    }

    public void Test()
    {
        List<int> tempi = new List<int>();
        tempi.Add(0);
        tempi.Add(5);
        tempi.Add(2000);
        tempi.Add(228);

        AddRecordColumns("KillerZero", tempi, true);
        AddRecordColumns("KillerZero 2", tempi, true);
        AddRecordColumns("KillerAsert", tempi, true);
        AddRecordColumns("KillerZaza", tempi, false);
    }

    public void Init(bool twoSided, int columnCount)
    {
        m_leftListColumn = new List<GameObject>();
        m_leftListColumn = InitByArea(m_leftArea, columnCount);
        

        if (twoSided)
        {
            m_rightListColumn = new List<GameObject>();
            m_rightListColumn = InitByArea(m_rightArea, columnCount);
        }
    }

    List<GameObject> InitByArea(GameObject area, int count)
    {
        List<GameObject> listColumn = new List<GameObject>();

        GameObject Record = Instantiate(m_record, area.transform);

        //Создаём колонки
        for (int i = 0; i < count; i++)
        {
            listColumn.Add(Instantiate(m_column, Record.transform));
        }

        //Таблица генерится адекватно-нет. Нарисовали "Player"
        GameObject tempPlayer = Instantiate(m_text, listColumn[0].transform);
        tempPlayer.GetComponent<Text>().text = "Player";

        //Рисуем нужную колонку картинок
        for (int i = 0; i < count - 1; i++)
        {
            // With count = 4, column 0 holds the "Player" text and columns 1 to 3 get m_images[0]
            // to m_images[2].
            GameObject tempImg = Instantiate(m_image, listColumn[i + 1].transform);
            tempImg.GetComponentInChildren<Image>(true).sprite = m_images[i];
        }

        return listColumn;
    }

    /// <summary>
    /// Инъекция данных
    /// </summary>
    /// <param name="title">Заголовок</param>
    /// <param name="data">Данные</param>
    /// <param name="isLeftColumn">Левая или правая таблица</param>
    public void AddRecordColumns(string title, List<int> data, bool isLeftColumn)
    {
        List<GameObject> thisList;

        if (isLeftColumn)
        {
            thisList = m_leftListColumn;
        }
        else
        {
            thisList = m_rightListColumn;
        }
        
        //Вводим заголовок
        GameObject tempTitle = Instantiate(m_text, thisList[0].transform);
        tempTitle.GetComponent<Text>().text = title;

        //Выводим остальные данные
        for (int i = 0; i < thisList.Count - 1; i++)
        {
            // Values go one per column after the title, so only the first Count - 1 values are
            // read. Test passes four values into four columns, so 0, 5 and 2000 are shown and 228
            // is not.
            GameObject tempData  = Instantiate(m_text, thisList[i + 1].transform);
            tempData.GetComponent<Text>().text = data[i].ToString();
        }
    }
}
