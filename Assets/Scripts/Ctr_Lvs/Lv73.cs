/*
 * Counts the days from today to the month and day written in the string, for the current year. It
 * shows the count on both text objects.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Lv73 : MonoBehaviour
{
    [SerializeField]
    private GameObject _t1;

    [SerializeField]
    private GameObject _t2;


    // Start is called before the first frame update
    void Start()
    {
        print(System.DateTime.Today);

        DateTime _day = Convert.ToDateTime(DateTime.Now.Year.ToString() + "-6-7");

        DateTime _today = DateTime.Today;

        TimeSpan _theDate = _day.Subtract(_today);

        int _diffDays = _theDate.Days;

        print("theDays=" + _diffDays);

        // A negative count means that day has already passed this year, so the count is taken to
        // the same day next year; on the day itself it stays 0.
        if(_diffDays < 0)
        {
            _diffDays = _day.AddYears(1).Subtract(_today).Days;
        }

        _t1.GetComponent<Text>().text = _diffDays.ToString();
        _t2.GetComponent<Text>().text = _diffDays.ToString();
    }
}
