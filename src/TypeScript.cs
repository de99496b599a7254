/*
 * Holds an integer tag read by trigger handlers; 99 marks a coin.
 */
using UnityEngine;

public class TypeScript : MonoBehaviour
{

    public int type;
}
