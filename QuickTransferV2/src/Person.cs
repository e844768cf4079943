/*
 * Builds the contact list used for picking people. AllPeople reads the phone's contacts once into
 * a static lookup, making one Person per phone number. PeopleByFirstName copies that list, sorts
 * it by name and spreads it into 27 PeopleInGroup buckets, '#' and then 'A' to 'Z'.
 * Person.GetFirstNameKey chooses each person's bucket from the pinyin of the name or from its
 * first letter. Every bucket is kept even when it is empty, and an optional filter keeps only
 * people whose name contains it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Phone.UserData;
using System.IO;
using System.Collections;
using System.Windows.Media.Imaging;
using ThemesPackage;
namespace QuickTransferV2
{
    /// <summary>
    /// 集合中所有人的集合
    /// </summary>
    public class AllPeople : IEnumerable<Person>
    {
        /// <summary>
        /// Shared by every AllPeople instance. It is built on the first enumeration and never
        /// reset, so the contacts are read once per process and later phone book changes are not
        /// picked up.
        /// </summary>
        static Dictionary<int, Person> _personLookup;

        /// <summary>
        /// Lazily created instance returned by Current.
        /// </summary>
        static AllPeople _instance;

        public static AllPeople Current
        {
            get
            {
                return _instance ?? (_instance = new AllPeople());
            }
        }

        /// <summary>
        /// Reads the lookup without calling EnsureData, so it assumes an enumeration has already
        /// built it. An unknown index returns null instead of throwing.
        /// </summary>
        public Person this[int index]
        {
            get
            {
                Person result;
                _personLookup.TryGetValue(index, out result);
                return result;
            }
        }

        /// <summary>
        /// Both enumerators build the data first, so enumerating is what fills the lookup.
        /// </summary>
        public IEnumerator<Person> GetEnumerator()
        {
            EnsureData();
            return _personLookup.Values.GetEnumerator();
        }

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            EnsureData();
            return _personLookup.Values.GetEnumerator();
        }

        void EnsureData()
        {
            if (_personLookup == null)
            {
                _personLookup = new Dictionary<int, Person>();
                int i = 0;
                // Reads whatever HelperContacts.m_PhoneContacts holds at the first enumeration;
                // that snapshot is all this class ever serves.
                foreach (var item in QuickTransferLibV2.Misc.HelperContacts.m_PhoneContacts)
                {
                    // One Person per phone number: a contact with two numbers becomes two entries
                    // with the same name and picture, and a contact with no numbers is left out.
                    foreach (var subitem in item.PhoneNumbers)
                    {
                        BitmapImage headImg = null;
                        // The picture is read again for each number, and the stream is closed once
                        // the bitmap has taken its data.
                        System.IO.Stream objStream = item.GetPicture();
						if(objStream != null)
                        {
                            headImg = new BitmapImage();
                            headImg.SetSource(objStream);
                            objStream.Close();
                        }
                        else
                        {
                            // Contacts without a picture share the theme's default head icon.
                            headImg = ThemeResources._bmpImageResources.ImgHeadIcon;
                        }
                        Person newItem = Person.CreatePerson(item.DisplayName, subitem.PhoneNumber, headImg);
                        // Keys are a running counter from 0, so they follow contact order and have
                        // no gaps.
                        _personLookup[i++] = newItem;
                    }

                }
            }
        }
    }

    public class Person
    {
        public string FullName { get; private set; }

        public string Mobile { get; private set; }

        /// <summary>
        /// The only settable property; CreatePerson starts it as false.
        /// </summary>
        public bool IsSelected { get; set; }

        public BitmapImage HeadImage { get; private set; }

        /// <summary>
        /// Strips leading spaces and plus signs from both name and number, e.g. "+ 123" becomes
        /// "123" and " Ann" becomes "Ann"; inner characters are kept.
        /// </summary>
        public static Person CreatePerson(string fullName = null, string phoneNumber = null, BitmapImage headImage = null)
        {
            return new Person
            {
                FullName = fullName.TrimStart(new Char[] { ' ', '+' }),
                HeadImage = headImage,
                Mobile = phoneNumber.TrimStart(new Char[] { ' ', '+' }),
                IsSelected = false
            };
        }

        /// <summary>
        /// 获取联系人首字母 判断条件为：#&A-Z
        /// </summary>
        /// <param name="person"></param>
        /// <returns></returns>
        public static string GetFirstNameKey(Person person)
        {
            // The result is only ever '#' or 'A'–'Z', so it always names one of
            // PeopleByFirstName's buckets. When the pinyin helper returns text, its first letter
            // decides; otherwise the name's own first character does, upper-cased. For example,
            // "bob" gives "B" and "3D" gives "#".
            char key;
            string pinyin = QuickTransferLibV2.PingYin.ChinesePingYin.GetPinYin(person.FullName);
            if (string.IsNullOrEmpty(pinyin))
            {
                key = Char.ToUpper(person.FullName[0]);
                if (key < 'A' || key > 'Z')
                    key = '#';
            }
            else
            {
                key = pinyin.ToUpper()[0];
                if (key < 'A' || key > 'Z')
                    key = '#';
            }
            return key.ToString();
        }

        /// <summary>
        /// 联系人比较方法
        /// </summary>
        /// <param name="obj1"></param>
        /// <param name="obj2"></param>
        /// <returns></returns>
        public static int CompareByFirstName(object obj1, object obj2)
        {
            // Uses plain string.CompareTo on full names, a culture-sensitive ordering;
            // PeopleByFirstName sorts with it so each bucket fills in name order.
            Person person1 = (Person)obj1;
            Person person2 = (Person)obj2;
            return person1.FullName.CompareTo(person2.FullName);
        }
    }

    //ordered group
    public class PeopleInGroup : List<Person>
    {
        public PeopleInGroup(string category)
        {
            this.Key = category;
        }
        public string Key { get; set; }
        /// <summary>
        /// True once at least one person has been added to the bucket.
        /// </summary>
        public bool HasItems
        {
            get
            {
                return this.Count > 0;
            }
        }
    }

    //按首字母排序的列表（如果指定了过滤规则，只保留符合的数据）
    public class PeopleByFirstName : List<PeopleInGroup>
    {
        // A-Z 和 #(其它非字母)
        static readonly string Groups = "#abcdefghijklmnopqrstuvwxyz".ToUpper();

        Dictionary<int, Person> _personLookup = new Dictionary<int, Person>();


        /// <summary>
        /// Copying AllPeople.Current enumerates it, which builds the contact lookup on first use.
        /// Sorting before bucketing keeps each bucket in name order, because people are appended in
        /// sorted sequence.
        /// </summary>
        public PeopleByFirstName(string filter = null)
        {
            List<Person> source = new List<Person>(AllPeople.Current);

            //默认排序，按名称大小排序
            source.Sort(Person.CompareByFirstName);

            //将AllPeople中所有联系人按照首字母初始化到对应PeopleInGroup中,最后进行过滤
            Dictionary<string, PeopleInGroup> _slots = new Dictionary<string, PeopleInGroup>();
            // Creates all 27 buckets up front and adds them to this list in '#', 'A'–'Z' order.
            // Letters with nobody therefore still appear, and the group brush converters render
            // them differently.
            foreach (char c in Groups)
            {
                var group = new PeopleInGroup(c.ToString());
                this.Add(group);
                _slots[c.ToString()] = group;
            }

            // 取出每一个联系人，按照首字母DisplayName添加到PeopleInGroup中  
            foreach (var p in source)
            {
                // With a filter, only names containing it (ignoring case, current culture) are
                // added; e.g. filter "an" keeps "Ann" and "Dan" but not "Bob". A null filter keeps
                // everyone, and an empty filter also matches every name because IndexOf of "" is
                // 0.
                if (filter != null)
                {
                    if (p.FullName.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {
                        _slots[Person.GetFirstNameKey(p)].Add(p);
                    }
                }
                else
                {
                        _slots[Person.GetFirstNameKey(p)].Add(p);
                }
            }
        }

        public List<Person> GetSelectedPerson()
        {
            return null;
        }
    }
}
