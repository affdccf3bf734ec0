// Stand-in for the We5CsvReader library: splits one CSV line into its fields.
using System.Collections;
using System.Text;

namespace We5CsvReader
{
    public static class CsvReader
    {
        /// <summary>The fields of one line: commas separate them; a quoted field may hold commas and doubled quotes.</summary>
        public static ArrayList CSVParser(string line)
        {
            var fields = new ArrayList();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted)
                {
                    if (c != '"') field.Append(c);
                    else if (i + 1 < line.Length && line[i + 1] == '"') field.Append(line[++i]);
                    else quoted = false;
                }
                else if (c == '"') quoted = true;
                else if (c == ',') { fields.Add(field.ToString()); field.Length = 0; }
                else field.Append(c);
            }
            fields.Add(field.ToString());
            return fields;
        }
    }
}
