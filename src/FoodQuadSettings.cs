/*
 * An asset that pre-bakes random food layouts for a grid of square quads covering the level.
 * RegenerateFoodQuadSettingsFile derives the quad size from the food density and the target counts
 * per quad. It then fills the food collection with blocks of 64 units, each with a random position
 * and a weighted prefab id, and fills the mask collection with 64-bit masks that each have a
 * random number of set bits. The indexer reads the food collection one 64-unit block at a time,
 * matching the width of a mask.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[CreateAssetMenu(fileName = "FoodQuadSettings", menuName = "FoodQuad/Settings", order = 1)]
public class FoodQuadSettings : ScriptableObject
{
    [Header("Necessary references")]
    [SerializeField] private LevelObjectData levelObjectData;
    [SerializeField] private LevelSettings levelSettings;
    [Header("Auto generated fields")]
    [SerializeField] private List<FoodUnitSpawnData> foodUnitsBakedCollection;
    [SerializeField] private List<ulong> disableBitMasksBakedColelction;
    [SerializeField] private int numberOfQuadsInLine;
    [Header("Customizable fields")]
    [Range(0,64)][SerializeField] private int maxTresholdAllowedFoodPerQuad;
    [Range(0,64)][SerializeField] private int minTresholdAllowedFoodPerQuad;
    [SerializeField] private int numberOfBakedArraysOfFoodUnit;
    [SerializeField] private int numberOfBakedArraysOfDisabledMasks;
    
    private List<int> bitsNumber = new List<int>();
    private List<float> probabilityList = new List<float>();

    private ProbabilitySpawnableObject[] foodObjects;
    private int quadSize;

    private float randomRange;
    
    public ProbabilitySpawnableObject[] FoodSpawnebleObjects => levelObjectData.FoodObjects;
    
    public int FoodMapSize => (int) levelSettings.LevelSideSize;

    public List<FoodUnitSpawnData> FoodUnitsBakedCollection => foodUnitsBakedCollection;

    public List<ulong> DisableBitMasksBakedColelction => disableBitMasksBakedColelction;

    public int NumberOfBakedArraysOfFoodUnit => numberOfBakedArraysOfFoodUnit;

    public int NumberOfBakedArraysOfDisabledMasks => numberOfBakedArraysOfDisabledMasks;

    public int NumberOfQuadsInLine
    {
        get => numberOfQuadsInLine;
        set => numberOfQuadsInLine = value;
    }

    /// <summary>
    /// Block i covers units i*64 to i*64+63; e.g. i = 2 returns units 128 to 191, and GetRange
    /// throws when fewer than (i+1)*64 units are baked.
    /// </summary>
    public List<FoodUnitSpawnData> this[int i] => FoodUnitsBakedCollection.GetRange(i*64, 64);

    public void RegenerateFoodQuadSettingsFile(int max, int min)
    { 
        maxTresholdAllowedFoodPerQuad = max;
        minTresholdAllowedFoodPerQuad = min;
        //calculate quad size
        quadSize = Mathf.RoundToInt(Mathf.Sqrt((max + min) * 0.5f/ levelObjectData.FoodDensity));
        //calculate number of quad in line
        NumberOfQuadsInLine = FoodMapSize/quadSize;
        //get (food) objects
        foodObjects = FoodSpawnebleObjects;
        // quadSize is the side of a square that holds the average of max and min food at
        // FoodDensity; e.g. max 40, min 20 and density 0.3 give sqrt(30/0.3) = 10, and a level
        // side of 105 then gives 10 quads per line by integer division. Position generation needs
        // quadSize and id generation needs foodObjects, so both are set before this call.
        RegenerateFoodUnitsPositionsAndIds();
        

        RegenerateRandomBitmasks();
    }

    private void RegenerateRandomBitmasks()
    {
        DisableBitMasksBakedColelction.Clear(); 
        
        for (var j = 0; j < NumberOfBakedArraysOfDisabledMasks; j++)
        {
            ulong randomDisableBitMask = 0; 
            bitsNumber.Clear();
            // The integer Random.Range excludes its maximum, so a mask gets between min and max-1
            // set bits; e.g. min 20 and max 40 give 20 to 39 bits.
            int randomBitsCount = Random.Range(minTresholdAllowedFoodPerQuad, maxTresholdAllowedFoodPerQuad);
            
            for (int i = 0; i < 64; i++)
                bitsNumber.Add(i);
            
            // Each bit position is drawn from a shrinking list of unused positions, so the mask
            // ends with exactly randomBitsCount distinct bits.
            for (var i = 0; i < randomBitsCount; i++)
            {
                var tempId = Random.Range(0, bitsNumber.Count);
                var bitPosition = bitsNumber[tempId];
                bitsNumber.RemoveAt(tempId);
                // The 1 must be a ulong so that the shift can reach bits 32 to 63.
                ulong mask = 1;
                randomDisableBitMask |= mask << bitPosition;
            }
            DisableBitMasksBakedColelction.Add(randomDisableBitMask);
        }
    }

    
    private void RegenerateFoodUnitsPositionsAndIds()
    {
        FoodUnitsBakedCollection.Clear();
        PrepareProbabilityArray();
        
        for (var j = 0; j < NumberOfBakedArraysOfFoodUnit; j++)
        {
            for (var i = 0; i < 64; i++)
            {
                // Positions are offsets inside a quad centred on zero; e.g. a quadSize of 10 gives
                // x and y in [-5, 5].
                var randomPosition = new Vector2(Random.Range(-quadSize / 2f, quadSize / 2f) , Random.Range(-quadSize / 2f, quadSize / 2f));
                var randomId = ChoosePrefabId(Random.Range(0,randomRange));
            
                FoodUnitsBakedCollection.Add(new FoodUnitSpawnData{Id = randomId, Position = randomPosition});
            }
        }
    }

    private void PrepareProbabilityArray()
    {
        probabilityList.Clear();
        randomRange = 0;
        
        // Builds running totals of the weights; e.g. weights 2, 3 and 5 give totals 2, 5 and 10,
        // and a randomRange of 10.
        for (var i = 0; i < foodObjects.Length; i++)
        {
            if (probabilityList.Count > 0)
            {
                 probabilityList.Add(foodObjects[i].Probabilty + probabilityList[i - 1]);
            }
            else
            {
                probabilityList.Add(foodObjects[i].Probabilty);
            }
            randomRange += foodObjects[i].Probabilty;
        }
    }

    private int ChoosePrefabId(float random)
    {
        // Returns the first bucket whose running-total interval contains the value; e.g. with
        // totals 2, 5 and 10, a draw of 6.4 falls between 5 and 10 and gives prefab 2. A value of
        // exactly zero or exactly on a total passes no strict comparison and falls through to
        // prefab 0.
        for (var i = 0; i < foodObjects.Length; i++)
        {
            if (i == 0)
            {
                if (random> 0 && random < probabilityList[0])
                {
                    return 0;
                }
            }
            else if (random > probabilityList[i - 1] && random < probabilityList[i])
            {
                return i;
            }
        }

        return 0;
    }


    
}
