/*
 * Declares CsjSdk as a class with no members.
 */
using UnityEngine;

public class CsjSdk
{

}
