/*
 * Inherits every `AdCom` default unchanged: it reports no network, never loads and never shows.
 */
using UnityEngine;

public class AdYeahmobiClient : AdCom
{
}
