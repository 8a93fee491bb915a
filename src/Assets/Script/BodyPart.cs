/*
 * Declares BodyPart as a GameObj subclass adding no members.
 */
using UnityEngine;

public class BodyPart : GameObj
{
}
