/*
 * A serializable record for one shop entry: a name, an id, a description with four translated
 * variants, a price, a required level, and a model object.
 */
using System;
using UnityEngine;

[Serializable]
public class shopItem
{
    public string name;

    public string id;

    public string description;

    public string frenchDesc;

    public string germanDesc;

    public string spanishDesc;

    public string italianDesc;

    public int price;

    public int requiredLevel;

    public GameObject model;

    internal bool spawned;
}
