/*
 * Generic static helpers that write objects of T to files or strings and read them back from
 * files, Unity Resources text assets or strings, using BinaryFormatter or XmlSerializer. Each call
 * builds its own formatter and stream and closes the stream before returning, including when
 * serialization throws.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using UnityEngine;

public static class ObjectSerializer<T> where T : class
{
    #region Methods.Binary

    public static void BinarySerialize(T obj, string path)
    {
        // FileMode.Create replaces an existing file; the finally block closes it even when
        // Serialize throws.
        var fs = new FileStream(path, FileMode.Create);
        var bf = new BinaryFormatter();
        try
        {
            bf.Serialize(fs, obj);
        }
        catch
        {
            throw;
        }
        finally
        {
            fs.Close();
        }
    }

    /// <summary>
    /// A missing file throws from FileMode.Open, while an empty file returns null instead of being
    /// parsed.
    /// </summary>
    public static T BinaryDeserialize(string path)
    {
        //  Create file stream and load it from path.
        FileStream fs = new FileStream(path, FileMode.Open);
        try
        {
            if (fs.Length > 0)
            {
                BinaryFormatter bf = new BinaryFormatter();
                return (T)bf.Deserialize(fs);
            }
        }
        catch
        {
            throw;
        }
        finally
        {
            fs.Close();
        }
        return null;
    }

    public static T BinaryDeserializeFromResources(string path)
    {
        // Returns null when no TextAsset is found at path or when its bytes are empty.
        TextAsset bindata = Resources.Load(path) as TextAsset;

        if (bindata != null)
        {
            Stream stream = new MemoryStream(bindata.bytes);

            try
            {
                if (stream.Length > 0)
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    return (T)bf.Deserialize(stream);
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                stream.Close();
            }
        }
        return null;
    }

    #endregion

    #region Methods.XML

    public static void XMLSerialize(T obj, string path)
    {
        var serializer = new XmlSerializer(typeof(T));
        using (var stream = new FileStream(path, FileMode.Create))
        {
            serializer.Serialize(stream, obj);
        }
    }

    /// <summary>
    /// With OpenOrCreate, a missing file is created empty and null is returned.
    /// </summary>
    public static T XMLDeserialize(string path)
    {
        var serializer = new XmlSerializer(typeof(T));
        using (var fs = new FileStream(path, FileMode.OpenOrCreate))
        {
            if (fs.Length > 0)
            {
                return serializer.Deserialize(fs) as T;
            }
            return null;
        }
    }

    public static string XMLSerializeToString(T obj)
    {
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
        using (StringWriter textWriter = new StringWriter())
        {
            xmlSerializer.Serialize(textWriter, obj);
            return textWriter.ToString();
        }
    }

    /// <summary>
    /// Unlike XMLDeserialize this has no empty check, so an empty or malformed string makes
    /// Deserialize throw.
    /// </summary>
    public static T XMLDeserializeFromString(string xml)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        using (TextReader reader = new StringReader(xml))
        {
            return (T)serializer.Deserialize(reader);
        }
    }
    #endregion
}
