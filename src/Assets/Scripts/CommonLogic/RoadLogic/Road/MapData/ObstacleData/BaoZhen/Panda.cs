/*
 * BaoZhen subclass that adds nothing; all behaviour comes from BaoZhen.
 */
using UnityEngine;

public class Panda : BaoZhen
{
    
}
