/*
 * Empty subclass of StationScreen that takes all its opening, closing and animation behaviour from
 * it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CommandScreen : StationScreen
{

}
