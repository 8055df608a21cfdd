/*
 * Holds the UI references for one trophy entry (name, description, icon and background) and has no
 * behaviour of its own.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using GameJolt.API.Objects;
using GameJolt.API;
public class GameJoltMenuTrophieItem : MonoBehaviour
{
    public TMP_Text TrophieNameTxt;
    public TMP_Text TrophieDescTxt;
    public Image TrophieIcon;
    public Image BackGround;
}
