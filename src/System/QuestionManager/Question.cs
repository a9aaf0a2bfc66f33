/*
 * Quiz question holding an id, text, answer index and options, all set only by its constructors;
 * the overloads accept ints or strings, and arrays or lists.
 */
using System.Collections.Generic;

public class Question
{

    public Question( int _id, string _content, int _answerIndex, params string[] _options )
    {
        QID = _id;
        QContent = _content;
        QAnswerIndex = _answerIndex;
        QOptionInfo = new QOption<string>(_options);
    }


    public Question( int _id, string _content, int _answerIndex, IList<string> _options )
    {
        QID = _id;
        QContent = _content;
        QAnswerIndex = _answerIndex;
        QOptionInfo = new QOption<string>(_options);
    }


    public Question( string _id, string _content, string _answerIndex, params string[] _options )
    {
        // int.Parse throws for text that is not a valid whole number, so a bad id or answer field
        // makes construction fail.
        QID = int.Parse(_id);
        QContent = _content;
        // The answer index is stored as given and is not checked against the number of options.
        QAnswerIndex = int.Parse(_answerIndex);
        QOptionInfo = new QOption<string>(_options);
    }


    public Question( string _id, string _content, string _answerIndex, IList<string> _options )
    {
        QID = int.Parse(_id);
        QContent = _content;
        QAnswerIndex = int.Parse(_answerIndex);
        QOptionInfo = new QOption<string>(_options);
    }

    

    public int QID { get; private set; }
    public string QContent { get; private set; }
    public int QAnswerIndex { get; private set; }
    public QOption<string> QOptionInfo { get; private set; }




    public string GetString()
    {
        // The fields are joined with two tabs and followed by the options' own tab-separated
        // string.
        return QID + "\t\t" + QContent + "\t\t" + QAnswerIndex + "\t\t" + QOptionInfo.GetString();
    }
}
