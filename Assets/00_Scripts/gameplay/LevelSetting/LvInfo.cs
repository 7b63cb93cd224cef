/*
 * Holds the shared level tables. lvArray maps a level's play position to a title key, and lvTitle
 * holds the text for each key. Both are filled in Awake and read by LvChoose and LvComplete with
 * index nowLv - 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class LvInfo : MonoBehaviour
{
    /// <summary>
    /// Static, so every script reads the same table. Keys run from 1 to 76.
    /// </summary>
    public static Dictionary<int, string> lvTitle = new Dictionary<int, string>();
    public static int totalLv = 76;
    /// <summary>
    /// Has 76 entries, one for each of totalLv levels. Entry i is the lvTitle key for level i + 1.
    /// </summary>
    public static int[] lvArray;
    private void Awake()
    {
        lvArray = new int[]{51, 4, 33, 6, 23, 2, 25, 13, 10, 15, 28, 54, 45, 26, 30, 7, 16, 11, 36, 27, 
            8, 34, 46, 19, 18, 12, 41, 47, 17, 35, 40, 43, 31, 39, 32, 44, 20, 14, 42, 22, 50, 5, 52, 24, 
            37, 53, 9, 48, 49, 3, 1, 55, 21, 57, 56, 29, 38, 58,60,70,71,62,63,73,64,74,75,66,72,76,67,68,69,65,61,59};

            // Every key stored in lvArray must be added here, or the title lookup in LvChoose and
            // LvComplete fails.
            lvTitle.Add(1, "气球女孩的早餐");
        lvTitle.Add(2, "e=香肠mc2");
        lvTitle.Add(3, "男女");
        lvTitle.Add(4, "xx呐喊");
        lvTitle.Add(5, "面包与爱情");
        lvTitle.Add(6, "远方的客人");
        lvTitle.Add(7, "香");
        lvTitle.Add(8, "塑料兵人早餐");
        lvTitle.Add(9, "Office location");
        lvTitle.Add(10, "墙上的早餐");
        lvTitle.Add(11, "面朝大海\n    还有早餐");
        lvTitle.Add(12, "kiss me");
        lvTitle.Add(13, "神奈川冲浪里");
        lvTitle.Add(14, "瘦鸟的早餐");
        lvTitle.Add(15, "Macintosh\n       breakfast");
        lvTitle.Add(16, "名利场");
        lvTitle.Add(17, "心有猛狮\n    细嗅蔷薇");
        lvTitle.Add(18, "感谢早餐");
        lvTitle.Add(19, "早餐幻想曲");
        lvTitle.Add(20, "右上角可以点跳过");
        lvTitle.Add(21, "网抑云");
        lvTitle.Add(22, "保持距离");
        lvTitle.Add(23, "爱的信物");
        lvTitle.Add(24, "");
        lvTitle.Add(25, "大吉大利");
        lvTitle.Add(26, "欧普艺术");
        lvTitle.Add(27, "最熟悉的陌生人");
        lvTitle.Add(28, "秦俑");
        lvTitle.Add(29, "");
        lvTitle.Add(30, "东风破");
        lvTitle.Add(31, "风吹草低");
        lvTitle.Add(32, "诗圣");
        lvTitle.Add(33, "驯鹿的早餐");
        lvTitle.Add(34, "“再睡5分钟~”");
        lvTitle.Add(35, "今天是个好天气");
        lvTitle.Add(36, "梦 - 毕加索");
        lvTitle.Add(37, "牛 - 毕加索");
        lvTitle.Add(38, "笑哭");
        lvTitle.Add(39, "生日快乐");
        lvTitle.Add(40, "冰");
        lvTitle.Add(41, "太空漫游");
        lvTitle.Add(42, "太空餐");
        lvTitle.Add(43, "做够一百个");
        lvTitle.Add(44, "打铁");
        lvTitle.Add(45, "加餐进爵");
        lvTitle.Add(46, "魑魅魍魉");
        lvTitle.Add(47, "万有引力");
        lvTitle.Add(48, "严禁高空抛物");
        lvTitle.Add(49, "冲鸭");
        lvTitle.Add(50, "以无法为有法");
        lvTitle.Add(51, "早餐故事");
        lvTitle.Add(52, "忙趁东风放纸鸢");
        lvTitle.Add(53, "珠穆朗玛峰");
        lvTitle.Add(54, "农场故事#1");
        lvTitle.Add(55, "农场故事#2");
        lvTitle.Add(56, "农场故事#3");
        lvTitle.Add(57, "Yes/No");
        lvTitle.Add(58, "我没说过");
        lvTitle.Add(59, "最后一关？");
        lvTitle.Add(60, "Nevermind");
        lvTitle.Add(61, "欢迎光临");
        lvTitle.Add(62, "布克一世法老");
        lvTitle.Add(63, "童子礼佛图\n  -陈洪绶");
        lvTitle.Add(64, "hotdog");
        lvTitle.Add(65, "贴纸");
        lvTitle.Add(66, "绝不跳关");
        lvTitle.Add(67, "脑餐故事");
        lvTitle.Add(68, "少林功夫");
        lvTitle.Add(69, "Temple Gardens\n - Paul Klee");
        lvTitle.Add(70, "Pinocchio");
        lvTitle.Add(71, "OK");
        lvTitle.Add(72, "马戏团");
        lvTitle.Add(73, "高考");
        lvTitle.Add(74, "Emm..Morning");
        lvTitle.Add(75, "羊");
        lvTitle.Add(76, "鲸");
    }
}
