/*
 * Extension methods on Enum turn a value into readable text by reading, through reflection, the
 * attributes placed on its declared members. GetAttributeOfType finds an attribute on the member
 * that a value names. ToDisplayString reads DisplayAttribute.Description and ToDescription reads
 * DescriptionAttribute.Description, each falling back to the member name. Enums marked with
 * FlagsAttribute are handled separately: the text of each set nonzero member is joined with "|".
 * No state is kept between calls, so each call reflects afresh.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace WaveTorberiaService
{
    public static class EnumExtension
    {
        public static T GetAttributeOfType<T>(this Enum enumValue) where T : System.Attribute
        {
            var type = enumValue.GetType();
            // The member is found by the value's ToString text, and the first match is read
            // directly, so the value must equal a single declared member rather than a combination
            // or an undeclared number.
            var memInfo = type.GetMember(enumValue.ToString());
            // Attributes are read from the member itself, not inherited; when several match, only
            // the first is returned, and null is returned when none does.
            var attributes = memInfo[0].GetCustomAttributes(typeof(T), false);
            return (attributes.Length > 0) ? (T)attributes[0] : null;
        }

        public static string ToDisplayString(this Enum source)
        {
            //To handle Flags enumeration.
            Type sourceEnumType = source.GetType();
            // Flags detection compares exact attribute types on the enum type's own attributes, so
            // a subclass of FlagsAttribute would not count.
            object[] sourceEnumTypeCustomAttributes = sourceEnumType.GetCustomAttributes(/*inherit*/ false);
            bool givenEnumIsFlags = false;
            foreach (object sourceEnumTypeCustomAttribute in sourceEnumTypeCustomAttributes)
            {
                if (sourceEnumTypeCustomAttribute.GetType() == typeof(FlagsAttribute))
                {
                    givenEnumIsFlags = true;
                    break;
                }
            }
            if (givenEnumIsFlags)
            {
                //Enumeration is containing multiple flags, have to iterate all,
                // in order to get DisplayName of each flag.
                string splittedNames = "";
                // Zero is handled apart because HasFlag with a zero member is true for every
                // value, and a zero value has no bits to split.
                if ((int)Convert.ChangeType(source, typeof(int)) == 0)
                {
                    DisplayAttribute da = source.GetAttributeOfType<DisplayAttribute>();
                    if (da != null)
                    {
                        return da.Description;
                    }
                    splittedNames = source.ToString();
                }
                else
                {
                    // Example with None=0, Read=1, Write=2 and source 3: None is skipped, Read and
                    // Write both pass HasFlag, giving "Read|Write" with descriptions used where
                    // present. A declared combination such as ReadWrite=3 would also pass and be
                    // appended.
                    foreach (Enum item in Enum.GetValues(sourceEnumType))
                    {
                        if ((int)Convert.ChangeType(item, typeof(int)) != 0 && source.HasFlag(item))
                        {
                            DisplayAttribute da = item.GetAttributeOfType<DisplayAttribute>();
                            if (da != null)
                            {
                                // The separator goes in only once some text has been added; an
                                // empty or whitespace description leaves splittedNames blank, so
                                // the next name gets no leading "|".
                                if (!string.IsNullOrWhiteSpace(splittedNames))
                                {
                                    splittedNames += "|";
                                }
                                splittedNames += da.Description;
                            }
                            else
                            {
                                if (!string.IsNullOrWhiteSpace(splittedNames))
                                {
                                    splittedNames += "|";
                                }
                                splittedNames += item.ToString();
                            }
                        }
                    }
                }
                // Bits of the source that match no declared member are dropped, and if none match,
                // the result is an empty string.
                return splittedNames;
            }
            else
            {
                //Not a flags enumeration, only one possible value.
                DisplayAttribute da = source.GetAttributeOfType<DisplayAttribute>();
                if (da != null)
                {
                    return da.Description;
                }
                return source.ToString();
            }
        }

        /// <summary>
        /// Follows the same steps as ToDisplayString, but reads DescriptionAttribute from
        /// System.ComponentModel instead of DisplayAttribute.
        /// </summary>
        public static string ToDescription(this Enum source)
        {
            //To handle Flags enumeration.
            Type sourceEnumType = source.GetType();
            object[] sourceEnumTypeCustomAttributes = sourceEnumType.GetCustomAttributes(/*inherit*/ false);
            bool givenEnumIsFlags = false;
            foreach (object sourceEnumTypeCustomAttribute in sourceEnumTypeCustomAttributes)
            {
                if (sourceEnumTypeCustomAttribute.GetType() == typeof(FlagsAttribute))
                {
                    givenEnumIsFlags = true;
                    break;
                }
            }
            if (givenEnumIsFlags)
            {
                string splittedNames = "";
                // A zero value is taken as a whole here, since splitting it with HasFlag would
                // match every member.
                if ((int)Convert.ChangeType(source, typeof(int)) == 0)
                {
                    DescriptionAttribute da = source.GetAttributeOfType<DescriptionAttribute>();
                    if (da != null)
                    {
                        return da.Description;
                    }
                    splittedNames = source.ToString();
                }
                else
                {
                    foreach (Enum item in Enum.GetValues(sourceEnumType))
                    {
                        // Nonzero members contained in the source are visited in the order
                        // Enum.GetValues returns them, which fixes the order of the joined text.
                        if ((int)Convert.ChangeType(item, typeof(int)) != 0 && source.HasFlag(item))
                        {
                            DescriptionAttribute da = item.GetAttributeOfType<DescriptionAttribute>();
                            if (da != null)
                            {
                                if (!string.IsNullOrWhiteSpace(splittedNames))
                                {
                                    splittedNames += "|";
                                }
                                splittedNames += da.Description;
                            }
                            else
                            {
                                if (!string.IsNullOrWhiteSpace(splittedNames))
                                {
                                    splittedNames += "|";
                                }
                                splittedNames += item.ToString();
                            }
                        }
                    }
                }
                return splittedNames;
            }
            else
            {
                //Not a flags enumeration, only one possible value.
                DescriptionAttribute da = source.GetAttributeOfType<DescriptionAttribute>();
                if (da != null)
                {
                    return da.Description;
                }
                return source.ToString();
            }
        }

    }
}
