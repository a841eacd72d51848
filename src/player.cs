/*
 * Declares an empty player class with no members.
 */
using UnityEngine;
public class player
{

}
